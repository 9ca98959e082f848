/*
 * Gets the device position, turns it into a "city,country" string and fills the page with the
 * current weather, a five-day forecast and a background photo. Every step is async void, so the
 * constructor returns at once while the chain runs. GetCoordinates sets Latitude, Longitude and
 * Location and calls GetWeatherInfo, which fills the current values and then starts GetForecast
 * and GetPexelInfo without awaiting them. Request or parsing failures in the later steps show an
 * alert, while GetCoordinates only writes the stack trace to the console.
 */
using PexelsDotNetSDK.Api;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SimplifiedWeatherApp.Models;
using SimplifiedWeatherApp.Helper;
using Xamarin.Essentials;

namespace SimplifiedWeatherApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentWeatherPage : ContentPage
    {
        public string Location { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public CurrentWeatherPage()
        {
            InitializeComponent();
            // GetCoordinates is not awaited, so the page first shows the initial texts from the
            // layout until the requests complete.
            GetCoordinates();
        }

        async void GetCoordinates()
        {
            try
            {
                var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best));

                if (location != null)
                {
                    Latitude = location.Latitude;
                    Longitude = location.Longitude;
                    // Location must be set before GetWeatherInfo, because both weather requests
                    // put it into their q= parameter.
                    Location = await GetCity(location);
                    GetWeatherInfo();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        async Task<string> GetCity(Xamarin.Essentials.Location location)
        {
            var placemarks = await Geocoding.GetPlacemarksAsync(location);

            var placemark = placemarks?.FirstOrDefault();
            if (placemark != null)
            {
                // For example, Locality London and CountryName United Kingdom give "London,United
                // Kingdom".
                return placemark.Locality + ","+ placemark.CountryName;
            }
            return null;
        }

        async void GetPexelInfo(WeatherInfo weatherInfo)
        {
            try
            {
                var pexelsClient = new PexelsClient("YOUR_PEXELS_API_KEY");
                // The search text is the upper-cased first weather description, the same text
                // shown in descriptionTxt.
                var photoResults = await pexelsClient.SearchPhotosAsync(weatherInfo.weather[0].description.ToUpper(), "", 1, 15);

                if (photoResults != null)
                {
                    if (photoResults.photos.Count > 0)
                    {
                        var rnd = new Random();
                        // Random.Next excludes its upper bound, so with 15 photos the index is one
                        // of 0 to 14.
                        bgImg.Source = ImageSource.FromUri(new Uri(photoResults.photos[rnd.Next(0, photoResults.photos.Count)].source.medium));
                      
                    }
                }
                else
                {
                    // A non-null result with no photos shows no alert and leaves the current
                    // background unchanged.
                    await DisplayAlert("Background picture Info", "No background picture found", "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Background picture Info", ex.Message, "OK");
            }
        }

        async void GetWeatherInfo()
        {            
            // units=metric returns Celsius and m/s, which matches the CELSIUS and m/s labels.
            var response = await ApiCaller.Get("http://api.openweathermap.org/data/2.5/weather?q=" + Location + "&appid=YOUR_OPENWEATHERMAP_APP_ID&units=metric");
            if (response.Successful)
            {
                try
                {
                    var weatherInfo = JsonConvert.DeserializeObject<WeatherInfo>(response.Response);

                    descriptionTxt.Text = weatherInfo.weather[0].description.ToUpper();
                    // The icon code gets a "w" prefix to name an image, so code 04d becomes source
                    // w04d.
                    iconImg.Source = "w" + weatherInfo.weather[0].icon;
                    cityTxt.Text = weatherInfo.name.ToUpper();
                    // Format "0" rounds to whole degrees, so 24.6 shows as 25.
                    temperatureTxt.Text = weatherInfo.main.temp.ToString("0");
                    humidityTxt.Text = $"{weatherInfo.main.humidity.ToString()}%";
                    pressureTxt.Text = $"{weatherInfo.main.pressure.ToString()} hpa";
                    windTxt.Text = $"{weatherInfo.wind.speed.ToString()} m/s";
                    cloudinessTxt.Text = $"{weatherInfo.clouds.all.ToString()}%";

                    dateTxt.Text = DateTime.Now.ToString("dddd, MMM dd").ToUpper();
                    // Both calls start without awaiting, so the forecast and the background photo
                    // may arrive in either order.
                    GetForecast();
                    GetPexelInfo(weatherInfo);

                }
                catch (Exception ex)
                {
                    await DisplayAlert("Weather Info", ex.Message, "OK");
                }
            }
            else
            {
                await DisplayAlert("Weather Info", "No weather information found", "OK");
            }

        }

        async void GetForecast()
        {
            var response = await ApiCaller.Get("http://api.openweathermap.org/data/2.5/forecast?q=" + Location + "&appid=YOUR_OPENWEATHERMAP_APP_ID&units=metric");

            if (response.Successful)
            {
                try
                {
                    var forecastInfo = JsonConvert.DeserializeObject<ForecastInfo>(response.Response);

                    List<List> newWeather = new List<List>();
                    // Grouping compares only each entry's day of month with the current group's
                    // day, so consecutive entries with the same day form one group.
                    int currentDay = DateTime.Parse(forecastInfo.list[0].dt_txt).Day;
                    // Starting at -1000 makes the first entry always set the first day's running
                    // maximum.
                    double max = -1000;
                    int index = 0;
                    // This list gets each entry that raises the running maximum and the first
                    // entry of every new day. index always equals its count, so
                    // sameDayWeather[index - 1] is the warmest entry of the current day so far.
                    List<List> sameDayWeather = new List<List>();

                    foreach (var weather in forecastInfo.list)
                    {
                        DateTime forecastDateTime = DateTime.Parse(weather.dt_txt);

                        if (forecastDateTime.Day == currentDay)
                        {
                            // The strict < keeps the earliest entry when two share the highest
                            // temperature.
                            if (max < weather.main.temp)
                            {
                                max = weather.main.temp;
                                sameDayWeather.Add(weather);
                                index++;
                            }
                        }
                        else
                        {
                            currentDay = forecastDateTime.Day;
                            max = weather.main.temp;
                            // For example, temperatures 10, 14 and 12 followed by 8 on the next
                            // day add the 10 and 14 entries, so the 14 entry is saved when the 8
                            // arrives.
                            newWeather.Add(sameDayWeather[index - 1]);
                            sameDayWeather.Add(weather);
                            index++;
                        }
                    }
                    // The last day ends without a day change, so its warmest entry is added after
                    // the loop.
                    newWeather.Add(sameDayWeather[index - 1]);

                    // Slots 0 to 4 need five grouped days; with fewer, newWeather[i] throws and
                    // the catch shows its message. Each tile shows temp_max of that day's single
                    // warmest entry.
                    dayOneTxt.Text = DateTime.Parse(newWeather[0].dt_txt).ToString("dddd");
                    dateOneTxt.Text = DateTime.Parse(newWeather[0].dt_txt).ToString("dd MMM");
                    iconOneImg.Source = "w" + newWeather[0].weather[0].icon;
                    tempOneTxt.Text = newWeather[0].main.temp_max.ToString("0");

                    dayTwoTxt.Text = DateTime.Parse(newWeather[1].dt_txt).ToString("dddd");
                    dateTwoTxt.Text = DateTime.Parse(newWeather[1].dt_txt).ToString("dd MMM");
                    iconTwoImg.Source = "w" + newWeather[1].weather[0].icon;
                    tempTwoTxt.Text = newWeather[1].main.temp_max.ToString("0");

                    dayThreeTxt.Text = DateTime.Parse(newWeather[2].dt_txt).ToString("dddd");
                    dateThreeTxt.Text = DateTime.Parse(newWeather[2].dt_txt).ToString("dd MMM");
                    iconThreeImg.Source = "w" + newWeather[2].weather[0].icon;
                    tempThreeTxt.Text = newWeather[2].main.temp_max.ToString("0");

                    dayFourTxt.Text = DateTime.Parse(newWeather[3].dt_txt).ToString("dddd");
                    dateFourTxt.Text = DateTime.Parse(newWeather[3].dt_txt).ToString("dd MMM");
                    iconFourImg.Source = "w" + newWeather[3].weather[0].icon;
                    tempFourTxt.Text = newWeather[3].main.temp_max.ToString("0");

                    dayFiveTxt.Text = DateTime.Parse(newWeather[4].dt_txt).ToString("dddd");
                    dateFiveTxt.Text = DateTime.Parse(newWeather[4].dt_txt).ToString("dd MMM");
                    iconFiveImg.Source = "w" + newWeather[4].weather[0].icon;
                    tempFiveTxt.Text = newWeather[4].main.temp_max.ToString("0");
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Weather Info", ex.Message, "OK");
                }
            }
            else
            {
                await DisplayAlert("Weather Info", "No forecast information found", "OK");
            }
        }
    }
}
