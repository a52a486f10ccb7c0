// Stand-in for Firebase.Analytics (Xamarin.Firebase.Analytics): a plain stand-in; events go to the debug log only.
using System;

namespace Firebase.Analytics
{
    /// <summary>Analytics events go nowhere but the debug log.</summary>
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        public static FirebaseAnalytics GetInstance(Android.Content.Context context) { return instance; }

        public void LogEvent(string name, Android.OS.Bundle parameters)
        {
            System.Diagnostics.Debug.WriteLine("[analytics] " + name);
        }

        public void SetUserId(string id)
        {
            System.Diagnostics.Debug.WriteLine("[analytics] user " + id);
        }
    }
}
