/*
 * Links the demo contact chat to the shared geolocation manager and passes its messages on.
 * Connect signs in, subscribes to new messages, then loads the chat for the contact using the
 * AppId from the settings. Send and Disconnect go to the same manager, and Disconnect unsubscribes
 * before disconnecting.
 */
using System.Threading.Tasks;
using PriviMex.ContactDemo;
using PriviMex.ContactDemo.Chat;
using PriviMex.GeoLocationDatabase;
using PriviMex.Notifications;
using PriviMex.SettingsService;

[assembly: Xamarin.Forms.Dependency(typeof(PriviMex.Droid.GeoLocationDatabase.ContactDemoChatService))]
namespace PriviMex.Droid.GeoLocationDatabase
{
    /// <summary>
    /// The chat with the school of the demo contact, over the geolocation database
    /// (chats/contactId/AppId: "in" the learner's messages, "out" the school's).
    /// </summary>
    public class ContactDemoChatService : IContactDemoChatService
    {
        private readonly ILocalSettingsService _settingsService;

        public event ContactDemoMessageEventHandler OnNewContactDemoMessage;

        /// <summary>
        /// The parameterless constructor reads the settings through a new LocalSettingsService.
        /// </summary>
        public ContactDemoChatService() : this(new LocalSettingsService())
        {
        }

        public ContactDemoChatService(ILocalSettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public async Task Connect(int contactDemoId)
        {
            var geolocation = CrossGeolocation.Current;
            await geolocation.Authenticate();
            // Removing before adding leaves one subscription when Connect is called again, so each
            // message is raised only once.
            geolocation.OnNewContactDemoMessage -= Geolocation_OnNewContactDemoMessage;
            geolocation.OnNewContactDemoMessage += Geolocation_OnNewContactDemoMessage;
            // The AppId is always the stored one, never one passed in.
            var ns = new NotificationSettings { AppId = _settingsService.GetString(LocalSettingsService.AppId) };
            geolocation.LoadDrivingSchoolChat(ns, contactDemoId);
        }

        public void Send(SContactDemoMessage message)
        {
            CrossGeolocation.Current.SendChatMessage(message);
        }

        public void Disconnect()
        {
            CrossGeolocation.Current.OnNewContactDemoMessage -= Geolocation_OnNewContactDemoMessage;
            CrossGeolocation.Current.Disconnect();
        }

        private void Geolocation_OnNewContactDemoMessage(object source, ContactDemoMessageEventArgs e)
        {
            // Raised again with this service as sender; with no subscribers nothing happens.
            OnNewContactDemoMessage?.Invoke(this, e);
        }
    }
}
