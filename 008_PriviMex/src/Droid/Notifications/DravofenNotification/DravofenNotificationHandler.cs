using System;
using System.Threading.Tasks;
using Android.Content;
using PriviMex.Dependencies;
using PriviMex.Droid.Notifications.LocalNotifications;
using Xamarin.Forms;

namespace PriviMex.Droid.Notifications.DravofenNotification
{
    /// <summary>
    /// Handles a notification the user opened the app from: the intent it carried tells which page
    /// the menu opens (agenda reminders carry "guida", pushes their type). It also keeps the
    /// reminder switch in step with whether the device lets the app notify.
    /// </summary>
    public class DravofenNotificationHandler
    {
        /// <summary>
        /// Extra with the ENotificationType name of a push notification.
        /// </summary>
        public const string NotificationTypeExtra = "notificationType";

        /// <summary>
        /// Hands the notification of the intent to the app's notification manager, which sends
        /// "Notification" to the menu, at once or when the menu shows. An intent without a
        /// notification changes nothing.
        /// </summary>
        public ENotificationType OnOpened(Intent intent)
        {
            var notificationType = ENotificationType.NONE;

            if (intent == null)
                return notificationType;

            if (intent.GetStringExtra(AlarmAgendaGuideNotificationBroadcastReceiver.AGENDAGUIDE) == "true")
                notificationType = ENotificationType.AGENDA_GUIDE;
            else if (!System.Enum.TryParse(intent.GetStringExtra(NotificationTypeExtra) ?? string.Empty, out notificationType))
                notificationType = ENotificationType.NONE;

            if (notificationType == ENotificationType.NONE || App.NotificationManager == null)
                return notificationType;

            // Opened from a notification the app starts on the login screens: the page opens
            // once the menu shows.
            if (Xamarin.Forms.Application.Current?.MainPage is Pages.MenuPage)
            {
                App.NotificationManager.Notify(notificationType);
            }
            else
            {
                App.NotificationManager.CurrentNotificationType = notificationType;
                Xamarin.Forms.Application.Current.PageAppearing += OnPageAppearing;
            }

            return notificationType;
        }

        private void OnPageAppearing(object sender, Page page)
        {
            if (!(page is Pages.MenuPage))
                return;

            ((Xamarin.Forms.Application)sender).PageAppearing -= OnPageAppearing;
            if (App.NotificationManager.CurrentNotificationType != ENotificationType.NONE)
                App.NotificationManager.Notify(App.NotificationManager.CurrentNotificationType);
        }

        /// <summary>
        /// Sends "SwitchManager": the reminder shows as on only while it is enabled and the device
        /// lets the app notify.
        /// </summary>
        public async Task UpdateReminderSwitch()
        {
            var notificationsEnabled = await DependencyService.Get<IDeviceInfo>().NotificationsEnabled();
            var alarmEnabled = LocalNotificationsImplementation.SettingsService.GetBool("AlarmEnabled");

            MessagingCenter.Send(this, "SwitchManager", notificationsEnabled && alarmEnabled);
        }
    }
}
