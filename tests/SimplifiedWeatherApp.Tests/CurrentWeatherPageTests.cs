using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using SimplifiedWeatherApp.Helper;
using Xunit;

namespace SimplifiedWeatherApp.Tests
{
    // One class: the host's output, the proxy and the GEOLOCATION setting are process-wide.
    public class CurrentWeatherPageTests
    {
        /// <summary>
        /// This is about 5 km from the stub geocoder's Paris at 48.8566,2.3522, inside its 50 km
        /// limit.
        /// </summary>
        const string NearParis = "48.83,2.30";
        static readonly string[] Placeholders = { "LONDON", "SATURDAY, NOV 30", "Cloudy", "25", "50%", "2.6 m/s", "1011 hpa", "24%" };
        static readonly WebApplication server = OpenWeatherMap.Program.Start("0");

        static CurrentWeatherPageTests()
        {
            HttpClient.DefaultProxy = new WebProxy(server.Urls.First(), true);
        }

        // Runs the console host as the user does, on a thread of its own, and returns the lines it writes.
        static string[] RunHost(string position)
        {
            Environment.SetEnvironmentVariable("GEOLOCATION", position);
            var screen = new StringWriter();
            var output = Console.Out;
            Console.SetOut(screen);
            // Its own thread keeps the SynchronizationContext that Main installs off the test's
            // thread; Join returns once Main has printed the screen.
            var host = new Thread(() => ConsoleHost.Program.Main());
            host.Start();
            host.Join();
            Console.SetOut(output);
            return screen.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartWithoutLocationShowsThePlaceholderScreen()
        {
            var screen = RunHost(null);

            Assert.Equal(new[] { "bg.png", "overlay.png", "cloud.png", "Cloudy", "LONDON", "SATURDAY, NOV 30", "25" }, screen.Take(7));
            Assert.Equal(46, screen.Length);
        }

        [Fact]
        public void PositionNearParisShowsParisCurrentWeather()
        {
            var screen = RunHost(NearParis);

            // The stub's Paris row: icon 03d gets a w prefix, and 17.4 shows as 17.
            Assert.Equal(new[] { "w03d", "SCATTERED CLOUDS", "PARIS", DateTime.Now.ToString("dddd, MMM dd").ToUpper(), "17" }, screen.Skip(2).Take(5));
            Assert.Contains("62%", screen);
            Assert.Contains("1016 hpa", screen);
            Assert.Contains(3.1.ToString() + " m/s", screen);
            Assert.Contains("40%", screen);
            Assert.Empty(screen.Intersect(Placeholders));
        }

        [Theory]
        [InlineData(NearParis, "w03d", false)]
        [InlineData("34.05,-118.24", "w01d", false)] // Los Angeles: each day's first slot, 00:00 UTC, is its warmest
        [InlineData(NearParis, "w03d", true)] // the phone's day is not yet, or no longer, the forecast's UTC day
        public void ForecastShowsFiveDaysFromToday(string position, string icon, bool otherDay)
        {
            var zone = Environment.GetEnvironmentVariable("TZ");
            // Etc/GMT+12 is UTC-12 and Etc/GMT-14 is UTC+14
            Environment.SetEnvironmentVariable("TZ", otherDay ? (DateTime.UtcNow.Hour < 12 ? "Etc/GMT+12" : "Etc/GMT-14") : zone);
            // Makes TimeZoneInfo.Local read TZ again rather than keep a zone cached earlier.
            TimeZoneInfo.ClearCachedData();
            var screen = RunHost(position);
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();

            // The last 25 lines are five days of five lines each; the fifth line of each day goes
            // unchecked.
            var forecast = screen.Skip(screen.Length - 25).ToArray();
            for (int day = 0; day < 5; day++)
            {
                var date = DateTime.UtcNow.Date.AddDays(day);
                Assert.Equal(date.ToString("dddd"), forecast[day * 5]);
                Assert.Equal(date.ToString("dd MMM"), forecast[day * 5 + 1]);
                Assert.Equal(icon, forecast[day * 5 + 2]);
                Assert.Matches(@"^-?\d+$", forecast[day * 5 + 3]);
            }
        }

        [Fact]
        public void CloudyWeatherBringsAMatchingBackgroundPhoto()
        {
            var screen = RunHost(NearParis);

            Assert.Matches(@"^https://images\.pexels\.com/photos/\d+/[a-z-]*clouds[a-z-]*\.jpeg$", screen[0]);
        }

        [Fact]
        public void PositionAtOpenSeaAlertsAndKeepsThePlaceholders()
        {
            var screen = RunHost("0,-30");

            // No known place lies within 50 km of 0,-30, so the alert is written first and the
            // placeholder screen follows one line later.
            Assert.Equal("Weather Info: No weather information found", screen[0]);
            Assert.Equal(new[] { "bg.png", "overlay.png", "cloud.png", "Cloudy", "LONDON" }, screen.Skip(1).Take(5));
        }

        [Fact]
        public async Task UnreachableServerIsNotSuccessful()
        {
            var response = await ApiCaller.Get("http://127.0.0.1:9/data/2.5/weather?q=Paris");

            Assert.False(response.Successful);
        }
    }
}
