// Stand-in for Firebase.Iid.FirebaseInstanceId (Xamarin.Firebase.Iid): the push registration token, a plain stand-in.
// The push service stand-in delivers the pushes sent to it (Messaging.cs).
// The token is made once per device and kept in the device's data folder ($PRIVIMEX_DATA_DIR or ~/.privimex-device/files).
using System;
using System.IO;

namespace Firebase.Iid
{
    /// <summary>This install's push token.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        static readonly Lazy<FirebaseInstanceId> instance = new Lazy<FirebaseInstanceId>(() => new FirebaseInstanceId());

        public static FirebaseInstanceId Instance => instance.Value;

        public string Token
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PRIVIMEX_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".privimex-device", "files");
                }
                Directory.CreateDirectory(dir);
                var file = Path.Combine(dir, "fcm-token");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N") + ":APA91b" + Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
