using Xamarin.Forms;

namespace PriviMex.Notifications.DravofenNotification
{
    /// <summary>
    /// Keeps the notification the user opened the app from and hands it to the menu through the
    /// "Notification" message.
    /// </summary>
    public class SNotificationManager
    {
        public const string NotificationMessage = "Notification";

        public ENotificationType CurrentNotificationType { get; set; } = ENotificationType.NONE;

        /// <summary>
        /// Stores the notification and tells the menu to open its page.
        /// </summary>
        public void Notify(ENotificationType notificationType)
        {
            CurrentNotificationType = notificationType;
            MessagingCenter.Send(this, NotificationMessage, notificationType);
        }

        /// <summary>
        /// Forgets the pending notification once its page has been shown.
        /// </summary>
        public void ClearNotifications()
        {
            CurrentNotificationType = ENotificationType.NONE;
        }
    }
}
