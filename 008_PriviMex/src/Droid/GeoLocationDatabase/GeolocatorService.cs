using System;
using System.Threading.Tasks;
using PriviMex.GeoLocation;
using PriviMex.GeoLocationDatabase;
using PriviMex.SettingsService;

[assembly: Xamarin.Forms.Dependency(typeof(PriviMex.Droid.GeoLocationDatabase.GeolocatorService))]
namespace PriviMex.Droid.GeoLocationDatabase
{
    /// <summary>
    /// Publishes the demo app's position to the geolocation database (apps/AppId/info), where
    /// nearby schools find it; the time of the last publication is kept in the settings.
    /// </summary>
    public class GeolocatorService : IGeolocatorService
    {
        private readonly ILocalSettingsService _settingsService;

        public GeolocatorService() : this(new LocalSettingsService())
        {
        }

        public GeolocatorService(ILocalSettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public async Task TrackPosition(GeolocationEntry entry)
        {
            entry.NotificationSettings.AppId = entry.NotificationSettings.AppId ?? _settingsService.GetString(LocalSettingsService.AppId);
            var geolocation = CrossGeolocation.Current;
            await geolocation.Authenticate();
            geolocation.SetLocation(entry);
            _settingsService.SetLong(LocalSettingsService.LastGeolocationTrackingTime, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }

        /// <summary>
        /// True once trackingInterval milliseconds have passed since the last publication.
        /// </summary>
        public Task<bool> CanMakeRequest(long trackingInterval)
        {
            var last = _settingsService.GetLong(LocalSettingsService.LastGeolocationTrackingTime);
            return Task.FromResult(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - last >= trackingInterval);
        }
    }
}
