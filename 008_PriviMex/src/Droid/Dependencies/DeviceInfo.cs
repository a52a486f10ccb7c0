/*
 * Answers device questions for shared code on Android: whether animations should run, whether
 * Google Play services are usable, and whether the user allows notifications from the app. Each
 * method reads the current system state on every call, and nothing is cached.
 */
using System;
using System.Threading.Tasks;

using Plugin;

using Xamarin.Forms;

using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using PriviMex.Dependencies;

using Application = Android.App.Application;
using AndroidClipboard = Android.Content.ClipboardManager;
using Debug = System.Diagnostics.Debug;
using Android.Gms.Common;
using Android.Support.V4.App;

namespace PriviMex.Droid.Dependencies
{
    public class DeviceInfo : IDeviceInfo
    {
        public bool AnimationsEnabled()
        {
            // Below KitKat Watch the power-save and animator checks are skipped, and animations
            // count as enabled.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.KitkatWatch)
            {
                var powerManager = Android.App.Application.Context.GetSystemService("power") as Android.OS.PowerManager;
                // Power-save mode returns false straight away, without reading the animator scale.
                if (null != powerManager && powerManager.IsPowerSaveMode)
                    return false;
                else
                    return Android.Provider.Settings.Global.GetFloat(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Global.AnimatorDurationScale, 1f) != 0f;
            }

            return true;
        }

        public bool checkPlayServices()
        {
            var googleApiAvailability = GoogleApiAvailability.Instance;
            var status = googleApiAvailability.IsGooglePlayServicesAvailable(Application.Context);
            // Any status other than Success yields false, for example when services are missing or
            // need an update.
            return status == ConnectionResult.Success;
        }

        /// <summary>
        /// Marked async but awaits nothing, so the task completes at once with the compat check's
        /// result.
        /// </summary>
        public async Task<bool> NotificationsEnabled()
        {
            return NotificationManagerCompat.From(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext).AreNotificationsEnabled();
        }
    }
}
