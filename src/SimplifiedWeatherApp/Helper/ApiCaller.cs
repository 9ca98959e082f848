/*
 * Fetches a URL with one shared HttpClient and reports whether the status code was a success,
 * along with the body as text; a failed connection or a timeout gives an unsuccessful result
 * instead of an exception.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace SimplifiedWeatherApp.Helper
{
    public class ApiResponse
    {
        public bool Successful { get; set; }
        public string Response { get; set; }
    }

    public static class ApiCaller
    {
        static readonly HttpClient client = new HttpClient();

        public static async Task<ApiResponse> Get(string url)
        {
            try
            {
                var response = await client.GetAsync(url);
                // A non-success status still reads the body, so a 404's JSON comes back with
                // Successful false.
                return new ApiResponse { Successful = response.IsSuccessStatusCode, Response = await response.Content.ReadAsStringAsync() };
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                // Response stays null here, so callers must check Successful before parsing it.
                return new ApiResponse { Successful = false };
            }
        }
    }
}
