/*
 * Shapes a forecast reply's JSON: a list of time slots, each with its time text, readings and
 * weather.
 */
using System.Collections.Generic;

namespace SimplifiedWeatherApp.Models
{
    public class ForecastInfo
    {
        public List<List> list { get; set; }
    }

    public class List
    {
        public string dt_txt { get; set; }
        public Main main { get; set; }
        public List<Weather> weather { get; set; }
    }
}
