// Stand-in for Xamarin.Essentials Location, DistanceUnits and Geolocation. The GPS reports the position
// in the environment variable PONTO_GPS ("lat,lon", invariant decimal point); without it there is no fix.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public Location(double latitude, double longitude, DateTimeOffset timestamp)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = timestamp;
        }

        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public double? Accuracy { get; set; }

        /// <summary>Great-circle (haversine) distance on a sphere of the Earth's mean radius, 6371 km.</summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            const double raioKm = 6371.0;
            double rad(double g) => g * Math.PI / 180.0;
            double dLat = rad(latitudeEnd - latitudeStart);
            double dLon = rad(longitudeEnd - longitudeStart);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                     + Math.Cos(rad(latitudeStart)) * Math.Cos(rad(latitudeEnd)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double km = raioKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Kilometers ? km : km / 1.609344;
        }

        public override string ToString()
            => $"Latitude: {Latitude}, Longitude: {Longitude}, Altitude: {Altitude?.ToString() ?? "null"}, Accuracy: {Accuracy?.ToString() ?? "null"}, Timestamp: {Timestamp}";
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationRequest()
        {
        }

        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public TimeSpan Timeout { get; set; }
        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public static class Geolocation
    {
        static Location Ler()
        {
            var gps = Environment.GetEnvironmentVariable("PONTO_GPS");
            if (string.IsNullOrWhiteSpace(gps))
                return null;
            var partes = gps.Split(',');
            if (partes.Length != 2
                || !double.TryParse(partes[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(partes[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                return null;
            // Accuracy is fixed at 5 and Altitude stays null for every reading. Xamarin.Essentials
            // instead reports what the device's GPS measured.
            return new Location(lat, lon, DateTimeOffset.UtcNow) { Accuracy = 5 };
        }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Ler());

        public static Task<Location> GetLocationAsync() => Task.FromResult(Ler());

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Ler());

        /// <summary>
        /// All overloads ignore the request's accuracy and timeout, and the cancellation token.
        /// Each one rereads PONTO_GPS at once and gives null when it is unset or malformed.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Ler());
    }
}
