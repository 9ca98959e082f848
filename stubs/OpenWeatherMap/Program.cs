// Small working replacement for OpenWeatherMap's server, which can't be reached here. It listens on 127.0.0.1 at the
// port given as its argument and answers by path whatever host a request names, so that the page's fixed URLs reach
// it through the proxy setting HTTP_PROXY=http://127.0.0.1:PORT. Its answers are computed from the table below.
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace OpenWeatherMap
{
    public static class Program
    {
        class City
        {
            public string Name, Description, Icon;
            public double Temp, Wind;
            public int Humidity, Pressure, Clouds, UtcOffset;
        }

        static readonly City[] cities =
        {
            new City { Name = "London", Description = "light rain", Icon = "10d", Temp = 11.2, Humidity = 81, Pressure = 1009, Wind = 4.6, Clouds = 75, UtcOffset = 0 },
            new City { Name = "Paris", Description = "scattered clouds", Icon = "03d", Temp = 17.4, Humidity = 62, Pressure = 1016, Wind = 3.1, Clouds = 40, UtcOffset = 1 },
            new City { Name = "Berlin", Description = "overcast clouds", Icon = "04d", Temp = 8.6, Humidity = 70, Pressure = 1021, Wind = 5.7, Clouds = 90, UtcOffset = 1 },
            new City { Name = "New York", Description = "clear sky", Icon = "01d", Temp = 21.3, Humidity = 55, Pressure = 1018, Wind = 3.9, Clouds = 0, UtcOffset = -5 },
            new City { Name = "Tokyo", Description = "mist", Icon = "50d", Temp = 14.8, Humidity = 93, Pressure = 1012, Wind = 1.5, Clouds = 60, UtcOffset = 9 },
            new City { Name = "Sydney", Description = "thunderstorm", Icon = "11d", Temp = 23.7, Humidity = 77, Pressure = 1004, Wind = 7.2, Clouds = 100, UtcOffset = 11 },
            new City { Name = "Los Angeles", Description = "clear sky", Icon = "01d", Temp = 19.5, Humidity = 45, Pressure = 1019, Wind = 2.4, Clouds = 0, UtcOffset = -8 }
        };

        public static void Main(string[] args)
        {
            Start(args[0]).WaitForShutdown();
        }

        public static WebApplication Start(string port)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            var app = builder.Build();
            // Unlike the real service, the appid key and units are not read: values come out as in
            // the table, where the real API answers in kelvin unless units is set, and main here
            // lacks the temp_max the real reply carries.
            app.MapGet("/data/2.5/weather", context => Answer(context, city => new
            {
                name = city.Name,
                weather = new[] { new { description = city.Description, icon = city.Icon } },
                main = new { temp = city.Temp, humidity = city.Humidity, pressure = city.Pressure },
                wind = new { speed = city.Wind },
                clouds = new { all = city.Clouds }
            }));
            app.MapGet("/data/2.5/forecast", context => Answer(context, city =>
            {
                var now = DateTime.UtcNow;
                var slot = now.Date.AddHours(now.Hour / 3 * 3);
                return new { list = Enumerable.Range(0, 40).Select(i => Forecast(city, slot.AddHours(3 * i))) };
            }));
            app.Urls.Add("http://127.0.0.1:" + port);
            app.Start();
            return app;
        }

        static object Forecast(City city, DateTime time)
        {
            // coolest near 03:00 and warmest near 15:00 the city's time, and a little different from one day to the next
            var temp = Math.Round(city.Temp + 4 * Math.Cos((time.AddHours(city.UtcOffset).Hour - 15) * Math.PI / 12) + Math.Sin(time.DayOfYear), 2);
            return new
            {
                dt_txt = time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                main = new { temp, temp_max = Math.Round(temp + 0.6, 2) },
                weather = new[] { new { description = city.Description, icon = city.Icon } }
            };
        }

        static Task Answer(HttpContext context, Func<City, object> body)
        {
            // Only the text before the first comma is matched, so a country code after it is
            // ignored; the real service uses it to tell same-named cities apart.
            var name = context.Request.Query["q"].ToString().Split(',')[0];
            var found = cities.FirstOrDefault(city => string.Equals(city.Name, name, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                context.Response.StatusCode = 404;
                return context.Response.WriteAsJsonAsync(new { cod = "404", message = "city not found" });
            }
            return context.Response.WriteAsJsonAsync(body(found));
        }
    }
}
