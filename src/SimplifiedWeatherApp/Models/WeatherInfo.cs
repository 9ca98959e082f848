/*
 * Shapes a current-weather reply's JSON, with property names spelled exactly as its keys. Weather
 * and Main are shared with the forecast slots, so both replies read into the same types.
 */
using System.Collections.Generic;

namespace SimplifiedWeatherApp.Models
{
    public class WeatherInfo
    {
        public List<Weather> weather { get; set; }
        public Main main { get; set; }
        public Wind wind { get; set; }
        public Clouds clouds { get; set; }
        public string name { get; set; }
    }

    public class Weather
    {
        public string description { get; set; }
        public string icon { get; set; }
    }

    public class Main
    {
        public double temp { get; set; }
        public double temp_max { get; set; }
        /// <summary>
        /// humidity and pressure are whole numbers, while temp and temp_max are doubles.
        /// </summary>
        public int humidity { get; set; }
        public int pressure { get; set; }
    }

    public class Wind
    {
        public double speed { get; set; }
    }

    public class Clouds
    {
        public int all { get; set; }
    }
}
