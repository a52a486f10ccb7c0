// Stand-in for the device's other apps that answer the app's implicit intents: a mail app (ACTION_SEND), a browser
// (ACTION_VIEW of an http/https address) and the system settings (android.settings.* actions); each shows what it
// was handed on the screen. Any other intent that names no activity finds none: ActivityNotFoundException, as on Android.
using System;
using Android.Content;

namespace Android.App
{
    /// <summary>The mail app, the browser and the settings of the device.</summary>
    public static class DeviceApps
    {
        /// <summary>Shows a line of the app that opened on the device's screen (set by the text screen).</summary>
        public static Action<string> Show { get; set; }

        /// <summary>Opens the app that handles the intent, or throws ActivityNotFoundException.</summary>
        internal static void Start(Intent intent)
        {
            var scheme = intent.Data?.Scheme;
            if (intent.Action == Intent.ActionSend)
            {
                Show?.Invoke("mail app: to " + string.Join(", ", intent.GetStringArrayExtra(Intent.ExtraEmail) ?? new string[0])
                    + ", subject \"" + intent.GetStringExtra(Intent.ExtraSubject) + "\":\n" + (intent.GetStringExtra(Intent.ExtraText) ?? string.Empty).Replace("\r", string.Empty).TrimEnd());
            }
            else if (intent.Action == Intent.ActionView && (scheme == "http" || scheme == "https"))
            {
                Show?.Invoke("browser: " + intent.Data);
            }
            else if (intent.Action != null && intent.Action.StartsWith("android.settings.", StringComparison.Ordinal))
            {
                Show?.Invoke("settings: " + intent.Action);
            }
            else
            {
                throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + intent.Action + (intent.Data == null ? string.Empty : " dat=" + intent.Data) + " }");
            }
        }
    }
}
