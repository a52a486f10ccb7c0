using PriviMex.Dependencies;
using Xamarin.Forms;

namespace PriviMex.Notifications.LocalNotifications
{
    /// <summary>
    /// The platform's local notifications, as the shared code reaches them without a page.
    /// </summary>
    public static class CrossLocalNotification
    {
        public static ILocalNotification Current => DependencyService.Get<ILocalNotification>();
    }
}
