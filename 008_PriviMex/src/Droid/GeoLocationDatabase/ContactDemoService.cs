using System.Threading.Tasks;
using PriviMex.ContactDemo;
using PriviMex.GeoLocationDatabase;
using PriviMex.Notifications;
using PriviMex.SettingsService;

[assembly: Xamarin.Forms.Dependency(typeof(PriviMex.Droid.GeoLocationDatabase.ContactDemoService))]
namespace PriviMex.Droid.GeoLocationDatabase
{
    /// <summary>
    /// The school's offer to a demo learner, over the geolocation database: the offer this app
    /// received (apps/AppId/contact/id) and the learner's answer. The offer's id is kept in the
    /// settings (DemoContactId: 0 when none or refused; DemoContactIdAnswered: the last answered).
    /// </summary>
    public class ContactDemoService : IContactDemo
    {
        private readonly ILocalSettingsService _settingsService;

        public event ContactDemoEventHandler OnContactDemoReady;

        public ContactDemoService() : this(new LocalSettingsService())
        {
        }

        public ContactDemoService(ILocalSettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public async Task SearchContactDemo(NotificationSettings ns)
        {
            WithAppId(ns);
            var geolocation = CrossGeolocation.Current;
            await geolocation.Authenticate();
            geolocation.OnContactDemoChanged += Geolocation_OnContactDemoChanged;
            geolocation.SearchContactDemo(ns);
        }

        /// <summary>
        /// A new offer replaces the stored one; an offer already answered keeps the stored answer.
        /// </summary>
        private void Geolocation_OnContactDemoChanged(object source, ContactDemoEventArgs e)
        {
            CrossGeolocation.Current.OnContactDemoChanged -= Geolocation_OnContactDemoChanged;
            if (e.ContactDemoId != _settingsService.GetInt(LocalSettingsService.DemoContactIdAnswered))
            {
                SetContactDemo(e.ContactDemoId);
            }
            OnContactDemoReady?.Invoke(this, e);
        }

        public bool HasContactDemo()
        {
            return GetContactDemo() != 0;
        }

        public void SetContactDemo(long id)
        {
            _settingsService.SetInt(LocalSettingsService.DemoContactId, (int)id);
        }

        public int GetContactDemo()
        {
            return _settingsService.GetInt(LocalSettingsService.DemoContactId);
        }

        public async Task SetInterestedIn(int id, bool interested, NotificationSettings ns)
        {
            WithAppId(ns);
            var geolocation = CrossGeolocation.Current;
            await geolocation.Authenticate();
            geolocation.SetInterestedIn(new GeoLocationInterestedInEntry
            {
                DrivingSchoolId = id,
                NotificationSettings = ns,
                Interested = interested,
                Date = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            });
            _settingsService.SetInt(LocalSettingsService.DemoContactIdAnswered, id);
        }

        public async Task RemoveEntry(NotificationSettings ns)
        {
            WithAppId(ns);
            var geolocation = CrossGeolocation.Current;
            await geolocation.Authenticate();
            geolocation.RemoveEntry(ns);
        }

        /// <summary>
        /// NotificationSettings carries the AppId only when the push settings changed, so the
        /// stored one is taken otherwise: it names this app's node in the database.
        /// </summary>
        private void WithAppId(NotificationSettings ns)
        {
            ns.AppId = ns.AppId ?? _settingsService.GetString(LocalSettingsService.AppId);
        }
    }
}
