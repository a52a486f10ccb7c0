using System;
using System.Threading;

namespace PriviMex.Notifications.FirebasePushNotification
{
    /// <summary>
    /// The push registration of this install.
    /// </summary>
    public interface IFirebasePushNotification
    {
        /// <summary>
        /// The token the push service knows this install by.
        /// </summary>
        string Token { get; }
    }

    /// <summary>
    /// Access to the push registration from shared code.
    /// </summary>
    public class CrossFirebasePushNotification
    {
        static Lazy<IFirebasePushNotification> Implementation = new Lazy<IFirebasePushNotification>(() => new FirebasePushNotificationManager(), LazyThreadSafetyMode.PublicationOnly);

        public static IFirebasePushNotification Current => Implementation.Value;
    }

    /// <summary>
    /// Reads the token from Firebase's instance id.
    /// </summary>
    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        public string Token => Firebase.Iid.FirebaseInstanceId.Instance.Token;
    }
}
