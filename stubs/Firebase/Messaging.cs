// Stand-in for Firebase Cloud Messaging on the device (Google Play services' push connection): while the app runs it
// takes the pushes sent to this install's token from the push service (the stub server, stubs/Server/PushHandlers.cs)
// and adds each to the notification list; tapping one opens the app's launcher activity with the push's data as
// extras, as a push's tray notification does.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Newtonsoft.Json.Linq;

namespace Firebase.Messaging
{
    /// <summary>The device's push connection, started by the device with the activity a tapped push opens.</summary>
    public static class PushReceiver
    {
        static int started;
        static int lastId;

        public static void Start(Type launcher)
        {
            if (Interlocked.Exchange(ref started, 1) == 1)
            {
                return;
            }
            Task.Run(async () =>
            {
                while (true)
                {
                    try
                    {
                        var response = await StubTransport.SendAsync(HttpMethod.Get, "http://fcm.googleapis.com/push/" + Uri.EscapeDataString(Firebase.Iid.FirebaseInstanceId.Instance.Token), null).ConfigureAwait(false);
                        foreach (JObject push in (JArray)response.Json())
                        {
                            Show(launcher, push);
                        }
                    }
                    catch (Exception)
                    {
                        // No push service reachable (yet): the device tries again.
                        await Task.Delay(2000).ConfigureAwait(false);
                    }
                }
            });
        }

        static void Show(Type launcher, JObject push)
        {
            var id = Interlocked.Increment(ref lastId);
            var intent = new Intent(Application.Context, launcher);
            foreach (var extra in ((JObject)push["data"]).Properties())
            {
                intent.PutExtra(extra.Name, extra.Value.ToString());
            }
            var notification = new Notification.Builder(Application.Context)
                .SetContentTitle((string)push["title"])
                .SetContentText((string)push["text"])
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(Application.Context, id, intent, PendingIntentFlags.OneShot))
                .Build();
            ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Notify(id, notification);
        }
    }
}
