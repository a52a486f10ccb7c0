/*
 * Push-notification kinds for actions, categories, priorities and errors, plus four handler
 * delegates that each take a sender and the event args for one case: a token, a response, data or
 * an error.
 */
namespace PriviMex.Dependencies.FirebasePushNotification
{
    public enum NotificationActionType
    {
        Default,
        AuthenticationRequired,
        Foreground,
        Destructive
    }

    public enum NotificationCategoryType
    {
        Default,
        Custom,
        Dismiss
    }

    public enum NotificationPriority
    {
        /// <summary>
        /// Order runs from Max down to Min, so the underlying int rises as priority falls: Max is 0
        /// and Min is 4.
        /// </summary>
        Max,
        High,
        Default,
        Low,
        Min
    }

    public enum FirebasePushNotificationErrorType
    {
        Unknown,
        PermissionDenied,
        RegistrationFailed,
        UnregistrationFailed
    }

    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);
    public delegate void FirebasePushNotificationResponseEventHandler(object source, FirebasePushNotificationResponseEventArgs e);
    public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);
    public delegate void FirebasePushNotificationErrorEventHandler(object source, FirebasePushNotificationErrorEventArgs e);
}
