// Stand-in for Xamarin.Essentials, with only what the page calls. Geolocation stands in for the device's GPS:
// it answers the position in the setting GEOLOCATION ("latitude,longitude"), or null (no fix) when it is unset.
// Geocoding replaces the platform's geocoder: the nearest of a few known places, when one lies within 50 km.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Best
    }

    public class GeolocationRequest
    {
        /// <summary>
        /// The accuracy is dropped here; in Xamarin.Essentials it sets how precise a fix the
        /// platform is asked for.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var setting = Environment.GetEnvironmentVariable("GEOLOCATION");
            if (string.IsNullOrEmpty(setting))
            {
                // The real call can also throw when location permission is denied or the feature
                // is off; this stub never does for an unset setting.
                return Task.FromResult<Location>(null);
            }
            var parts = setting.Split(',');
            return Task.FromResult(new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public class Placemark
    {
        public string Locality { get; set; }
        public string CountryName { get; set; }
        public Location Location { get; set; }
    }

    public static class Geocoding
    {
        const double EarthRadiusKm = 6371;
        const double MaxDistanceKm = 50;

        static readonly Placemark[] places =
        {
            new Placemark { Locality = "London", CountryName = "United Kingdom", Location = new Location(51.5074, -0.1278) },
            new Placemark { Locality = "Paris", CountryName = "France", Location = new Location(48.8566, 2.3522) },
            new Placemark { Locality = "Berlin", CountryName = "Germany", Location = new Location(52.5200, 13.4050) },
            new Placemark { Locality = "New York", CountryName = "United States", Location = new Location(40.7128, -74.0060) },
            new Placemark { Locality = "Tokyo", CountryName = "Japan", Location = new Location(35.6762, 139.6503) },
            new Placemark { Locality = "Sydney", CountryName = "Australia", Location = new Location(-33.8688, 151.2093) },
            new Placemark { Locality = "Los Angeles", CountryName = "United States", Location = new Location(34.0522, -118.2437) }
        };

        /// <summary>
        /// The platform geocoder may return several placemarks with more fields filled; this one
        /// gives at most one, with only locality, country and location.
        /// </summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location)
        {
            IEnumerable<Placemark> nearest = places
                .OrderBy(place => DistanceKm(place.Location, location))
                .Take(1)
                .Where(place => DistanceKm(place.Location, location) <= MaxDistanceKm)
                .ToList();
            return Task.FromResult(nearest);
        }

        static double DistanceKm(Location a, Location b)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(b.Latitude - a.Latitude);
            var dLon = Radians(b.Longitude - a.Longitude);
            var h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Radians(a.Latitude)) * Math.Cos(Radians(b.Latitude)) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * EarthRadiusKm * Math.Asin(Math.Sqrt(h));
        }
    }
}
