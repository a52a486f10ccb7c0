// Stand-in for Xamarin.Essentials Geolocation: the device's position. $PRIVIMEX_DEVICE_LOCATION gives it as "lat,lon"
// (degrees), "off" plays a phone with location turned off, "none" one without any location hardware; unset, the
// device stands in Milan (45.4642,9.1900).
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    /// <summary>The device's location provider, read from the environment at each call.</summary>
    public static class Geolocation
    {
        const string DefaultPosition = "45.4642,9.1900";

        /// <summary>
        /// Here the last known location is a fresh reading stamped with the current time, not a
        /// cached earlier fix.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync()
        {
            return Task.FromResult(Current());
        }

        /// <summary>
        /// The request's accuracy and timeout, and the cancel token of the other overload, go
        /// unused here, while Xamarin.Essentials uses them when seeking a fix; each call reads the
        /// environment again.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return Task.FromResult(Current());
        }

        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            return Task.FromResult(Current());
        }

        static Location Current()
        {
            var setting = (Environment.GetEnvironmentVariable("PRIVIMEX_DEVICE_LOCATION") ?? DefaultPosition).Trim();
            if (setting.Equals("none", StringComparison.OrdinalIgnoreCase))
            {
                throw new FeatureNotSupportedException("This device has no location provider.");
            }
            if (setting.Equals("off", StringComparison.OrdinalIgnoreCase))
            {
                throw new FeatureNotEnabledException("Location services are not enabled on device.");
            }
            var parts = setting.Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            {
                throw new FeatureNotEnabledException("No position fix (PRIVIMEX_DEVICE_LOCATION is not \"lat,lon\").");
            }
            return new Location(latitude, longitude);
        }
    }
}
