/*
 * Reads app settings from Firebase Remote Config on Android and turns some of them into dialogs.
 * Init must run first: it keeps the settings service, takes the Remote Config instance, turns
 * developer mode off and loads the in-app defaults, and repeat calls do nothing. FetchData pulls
 * fresh values and activates them; until that succeeds, the getters return the defaults. The
 * getters read keys for forced updates, server notices, maintenance, limits and minimum versions.
 * The Show methods build AlertDialogs on the current activity from those values, and
 * ShowServerDownMessage records the last notice ID in local settings.
 */
using Android.App;

using Firebase.RemoteConfig;

using Plugin;

using Xamarin.Forms;

using PriviMex.Dependencies;
using System.Threading.Tasks;

using Android.Content;
using Android.Widget;
using System;
using PriviMex.SettingsService;

namespace PriviMex.Droid.Dependencies
{
    public class RemoteConfigImplementation : IRemoteConfig
    {
        FirebaseRemoteConfig _firebaseRemoteConfig;
        /// <summary>
        /// Makes Init run once, so only the first call's settings service is kept.
        /// </summary>
        bool init;

        public event EventHandler FetchCompletedEventHandler;
        ILocalSettingsService _settingsService;

        public void Init(ILocalSettingsService settingsService)
        {
            if (!init)
            {
                _settingsService = settingsService;

                _firebaseRemoteConfig = FirebaseRemoteConfig.Instance;

                var configSettings = new FirebaseRemoteConfigSettings.Builder()
                                     .SetDeveloperModeEnabled(false)
                                     .Build();

                _firebaseRemoteConfig.SetConfigSettings(configSettings);
                _firebaseRemoteConfig.SetDefaults(Resource.Xml.remote_config_defaults);

                init = true;
            }
        }

        public async Task FetchData()
        {
            long cacheExpiration = 900; // 15 min in seconds.
            // With developer mode on, the expiration drops to zero and the fetch skips the cached
            // values.
            if (_firebaseRemoteConfig.Info.ConfigSettings.IsDeveloperModeEnabled)
            {
                cacheExpiration = 0;
            }

            try
            {
                // Failures are caught and ignored, so the values already active, or the defaults,
                // stay in effect. ActivateFetched runs only after FetchAsync completes without
                // throwing.
                await _firebaseRemoteConfig.FetchAsync(cacheExpiration);
                _firebaseRemoteConfig.ActivateFetched();
            }
            catch
            {
            }
        }

        public bool ForceUpdateEnabled()
        {
            var forceUpdateRequired = _firebaseRemoteConfig.GetBoolean("force_update_required");
            // Versions compare segment by segment, missing segments counting as 0; non-numeric
            // text throws FormatException.
            var forceUpdateCurrentVersion = _firebaseRemoteConfig.GetString("force_update_current_version");
            var currentAppVersion = Plugin.DeviceInfo.CrossDeviceInfo.Current.AppVersion;

            // An update is forced only when the flag is on and the installed version is strictly
            // older. For example, app "1.4" against "1.10" compares 4 with 10, CompareVersions
            // returns a negative value, and the method returns true.
            return forceUpdateRequired && CompareVersions(currentAppVersion, forceUpdateCurrentVersion) < 0;
        }

        /// <summary>
        /// Returns a negative, zero or positive value as a is older than, equal to or newer than b.
        /// For example, "2.1" against "2.1.0" returns 0, while "3.0" against "2.9" stops at the
        /// first segment and returns a positive value.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            var x = a.Split('.');
            var y = b.Split('.');
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                var p = i < x.Length ? int.Parse(x[i]) : 0;
                var q = i < y.Length ? int.Parse(y[i]) : 0;
                if (p != q)
                {
                    return p.CompareTo(q);
                }
            }
            return 0;
        }
         
       

        public void ShowForceUpdateMessage()
        {
            var message = GetForceUpdateMessage();
            var forceUpdateStoreUrl = _firebaseRemoteConfig.GetString("force_update_store_url");

            var builder = new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            builder.SetTitle("Nuova versione disponibile");
            builder.SetMessage(message);
            // Both buttons set the Forms main page to ForceUpdatePage, so either choice ends on
            // that page; only this one also opens force_update_store_url in a new task.
            builder.SetPositiveButton("Aggiorna", (sender, args) =>
            {
                Xamarin.Forms.Application.Current.MainPage = new PriviMex.Pages.ForceUpdatePage();
                var uri = Android.Net.Uri.Parse(forceUpdateStoreUrl);
                var intent = new Intent(Intent.ActionView, uri);
                intent.AddFlags(ActivityFlags.NewTask);

                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            });

            builder.SetNegativeButton("Annulla", (sender, args) =>
            {
                Xamarin.Forms.Application.Current.MainPage = new PriviMex.Pages.ForceUpdatePage();
            });

            Dialog dialog = builder.Create();
            dialog.Show();
        }

        public void ShowServerDownMessage()
        {
            var serverMaintenanceMessage = _firebaseRemoteConfig.GetString("server_down_message");
            // The ID is read as a double, compared with the stored int and cast to int when saved.
            // For example, with 3 stored and a remote ID of 4 the notice shows and 4 is saved; on
            // the next call 4 < 4 is false, so it does not show again.
            var serverMessageId = _firebaseRemoteConfig.GetDouble("server_down_message_id");

            if (_firebaseRemoteConfig.GetBoolean("server_down_enabled") &&
                _settingsService.GetInt("LastServerDownMessageId") < serverMessageId)
            {
                var builder = new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                builder.SetTitle("Attenzione");
                builder.SetMessage(serverMaintenanceMessage);
                builder.SetNeutralButton("Ho capito!", (sender, args) =>
                {
                });

                Dialog dialog = builder.Create();
                dialog.Show();

                // The ID is saved as soon as the dialog is shown, before the user taps the button.
                _settingsService.SetInt("LastServerDownMessageId", (int)serverMessageId);
            }
        }

        public bool ServerMaintenanceEnabled()
        {
            return _firebaseRemoteConfig.GetBoolean("server_maintenance_enabled");
        }

        public void ShowServerMaintenanceMessage()
        {
            var serverMaintenanceMessage = GetServerMaintenanceMessage();
            var builder = new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            builder.SetTitle("Attenzione");
            builder.SetMessage(serverMaintenanceMessage);
            builder.SetNeutralButton("Ho capito!", (sender, args) =>
            {
            });

            Dialog dialog = builder.Create();
            dialog.Show();
        }



        public string GetForceUpdateMessage()
        {
            return _firebaseRemoteConfig.GetString("force_update_message");
        }

        public string GetServerMaintenanceMessage()
        {
            return _firebaseRemoteConfig.GetString("server_maintenance_message");
        }

        public int GetDemoVideoMaxCount()
        {
            // Remote Config returns a long, and the value is narrowed to int; the geolocation
            // getters below do the same.
            return (int)_firebaseRemoteConfig.GetLong("demo_video_max_count");
        }

        public int GetGeolocationDistance()
        {
            return (int)_firebaseRemoteConfig.GetLong("min_geolocation_distance_in_meters");
        }

        public int GetGeolocationTrackingInterval()
        {
            return (int)_firebaseRemoteConfig.GetLong("geolocation_tracking_interval_in_millisec");
        }

        public int GetAgendaMinVersionRequired()
        {
            // Dot-stripping conversion; e.g. "2.10" yields 210.
            return int.Parse(_firebaseRemoteConfig.GetString("agenda_min_version_required").Replace(".", string.Empty));
        }

        public int GetAulaMinVersionRequired()
        {
            // Same dot-stripping conversion as the agenda key; text that is still not a plain
            // integer after the dots are removed makes int.Parse throw FormatException.
            return int.Parse(_firebaseRemoteConfig.GetString("aula_min_version_required").Replace(".", string.Empty));
        }

        public int GetQuizMinVersionRequired()
        {
            return int.Parse(_firebaseRemoteConfig.GetString("quiz_min_version_required").Replace(".", string.Empty));
        }

        public int GetVideoMinVersionRequired()
        {
            return int.Parse(_firebaseRemoteConfig.GetString("video_min_version_required").Replace(".", string.Empty));
        }

        public bool LoginCheckEnabled()
        {
            return _firebaseRemoteConfig.GetBoolean("login_check");
        }
    }
}
