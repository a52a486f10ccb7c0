using System;
using System.Threading.Tasks;
using Firebase;
using Firebase.Database;
using PriviMex.Droid.Utils;
using PriviMex.GeoLocation;
using PriviMex.GeoLocationDatabase;
using PriviMex.SettingsService;

[assembly: Xamarin.Forms.Dependency(typeof(PriviMex.Droid.GeoLocationDatabase.GeolocatorService))]
namespace PriviMex.Droid.GeoLocationDatabase
{
    /// <summary>
    /// Publishes the demo app's position to the geolocation database (apps/AppId/info), where
    /// nearby schools find it, then listens there for a school's offer; the time of the last
    /// publication is kept in the settings.
    /// </summary>
    public class GeolocatorService : IGeolocatorService
    {
        private static string _watchedAppId;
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
            if (_watchedAppId != entry.NotificationSettings.AppId)
            {
                _watchedAppId = entry.NotificationSettings.AppId;
                FirebaseDatabase.GetInstance(FirebaseApp.GetInstance("geolocalizzazione")).Reference
                    .Child("apps").Child(_watchedAppId).Child("contact").Child("id")
                    .AddValueEventListener(new ContactListener(_settingsService));
            }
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

    /// <summary>
    /// A school that finds the published position writes its id under apps/AppId/contact/id,
    /// which the push service tells the app as a DEMO_CONTACT notification: the menu then opens
    /// the demo-contact page. An offer already answered is not told again.
    /// </summary>
    class ContactListener : Java.Lang.Object, IValueEventListener
    {
        private readonly ILocalSettingsService _settingsService;

        public ContactListener(ILocalSettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            var id = snapshot.Exists() ? JavaCast.ToLong(snapshot.Value) : 0;
            if (id != 0 && id != _settingsService.GetInt(LocalSettingsService.DemoContactIdAnswered))
                App.NotificationManager?.Notify(ENotificationType.DEMO_CONTACT);
        }
    }
}
