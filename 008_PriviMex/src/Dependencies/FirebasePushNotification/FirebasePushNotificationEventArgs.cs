/*
 * Event arguments for the push notification events: a new token, the user's response to a
 * notification, arrived data and a registration error. Each class keeps its constructor arguments
 * in get-only properties, so an instance does not change after it is created.
 */
using System;
using System.Collections.Generic;

namespace PriviMex.Dependencies.FirebasePushNotification
{
    /// <summary>
    /// A new push token.
    /// </summary>
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; }

        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }
    }

    /// <summary>
    /// The user acted on a notification.
    /// </summary>
    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public string Identifier { get; }
        public IDictionary<string, object> Data { get; }
        public NotificationCategoryType Type { get; }

        /// <summary>
        /// A caller that has only the data gets an empty Identifier and the Default category type.
        /// </summary>
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier = "", NotificationCategoryType type = NotificationCategoryType.Default)
        {
            Identifier = identifier;
            Data = data;
            Type = type;
        }
    }

    /// <summary>
    /// A notification's data arrived.
    /// </summary>
    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; }

        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }
    }

    /// <summary>
    /// Registration with the push service failed.
    /// </summary>
    public class FirebasePushNotificationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Says what failed; Message carries the text that goes with it.
        /// </summary>
        public FirebasePushNotificationErrorType Type { get; }
        public string Message { get; }

        public FirebasePushNotificationErrorEventArgs(FirebasePushNotificationErrorType type, string message)
        {
            Type = type;
            Message = message;
        }
    }
}
