/*
 * Makes a new CurrentWeatherPage the main page when the app is built.
 */
using SimplifiedWeatherApp.Views;
using Xamarin.Forms;

namespace SimplifiedWeatherApp
{
    public class App : Application
    {
        public App()
        {
            MainPage = new CurrentWeatherPage();
        }
    }
}
