using System;
using System.Threading.Tasks;
using PriviMex.GeoCoordinate;
using PriviMex.SettingsService;
using Xamarin.Essentials;

namespace PriviMex.GeoLocation
{
    /// <summary>
    /// The device's position through the platform location service; every fix is kept in the
    /// settings (CachedLatitude, CachedLongitude) so the last one is known without the service.
    /// </summary>
    public class Geolocator : IGeolocator
    {
        private readonly ILocalSettingsService _settingsService;
        private readonly GeolocationAccuracy _accuracy;

        /// <summary>
        /// desiredAccuracy is in metres: up to 10 asks for the best fix, up to 100 for a medium
        /// one, more for a low one.
        /// </summary>
        public Geolocator(ILocalSettingsService settingsService, double desiredAccuracy)
        {
            _settingsService = settingsService;
            _accuracy = desiredAccuracy <= 10 ? GeolocationAccuracy.Best
                : desiredAccuracy <= 100 ? GeolocationAccuracy.Medium : GeolocationAccuracy.Low;
        }

        /// <summary>
        /// False when the device has no location provider at all.
        /// </summary>
        public static bool IsSupported
        {
            get
            {
                try
                {
                    Geolocation.GetLastKnownLocationAsync().GetAwaiter().GetResult();
                    return true;
                }
                catch (FeatureNotSupportedException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// False when the user has turned location off.
        /// </summary>
        public static bool IsGeolocationEnabled
        {
            get
            {
                try
                {
                    Geolocation.GetLastKnownLocationAsync().GetAwaiter().GetResult();
                    return true;
                }
                catch (FeatureNotEnabledException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public async Task<SGeoCoordinate> GetPositionAsync(int timeoutInSeconds = 30)
        {
            var location = await Geolocation.GetLocationAsync(new GeolocationRequest(_accuracy, TimeSpan.FromSeconds(timeoutInSeconds)));
            return Store(location);
        }

        public async Task<SGeoCoordinate> GetLastKnownPositionAsync()
        {
            var location = await Geolocation.GetLastKnownLocationAsync();
            return location != null ? Store(location) : GetCachedPosition();
        }

        /// <summary>
        /// The last fix kept in the settings, or null before the first one.
        /// </summary>
        public SGeoCoordinate GetCachedPosition()
        {
            var latitude = _settingsService.GetDouble(LocalSettingsService.CachedLatitude);
            var longitude = _settingsService.GetDouble(LocalSettingsService.CachedLongitude);
            if (latitude == 0 && longitude == 0)
                return null;
            return new SGeoCoordinate(latitude, longitude);
        }

        private SGeoCoordinate Store(Location location)
        {
            if (location == null)
                throw new InvalidOperationException("Posizione non disponibile");
            _settingsService.SetDouble(LocalSettingsService.CachedLatitude, location.Latitude);
            _settingsService.SetDouble(LocalSettingsService.CachedLongitude, location.Longitude);
            return new SGeoCoordinate(location.Latitude, location.Longitude);
        }
    }
}
