/*
 * Builds a snapshot of push-notification registration state by comparing values saved in local
 * settings with the device's current Firebase token, notification permission and app version, and
 * writes that snapshot back. CreateAsync wires a settings service into a new instance and runs
 * BuildAsync. BuildAsync fills the properties only when something differs from what was stored, on
 * first login, or when forced; otherwise they keep their defaults. Callers use Changed to see
 * whether the properties were filled, and Save to persist them under the same keys BuildAsync
 * reads.
 */
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using Rg.Plugins.Popup.Extensions;
using PriviMex.Dependencies;
using PriviMex.Notifications.FirebasePushNotification;
using PriviMex.Popup;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.Notifications
{
    public class NotificationSettings
    {
        private readonly ILocalSettingsService _settingsService;

        public int Enabled { get; set; }

        public string AppId { get; set; }

        public string RegistrationId { get; set; }

        public string AppVersion { get; set; }

        public NotificationSettings(ILocalSettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        
        /// <summary>
        /// Leaves the settings service unset, so Save and BuildAsync, which both read it, need an
        /// instance made through the other constructor or CreateAsync.
        /// </summary>
        public NotificationSettings()
        {
        }

        /// <summary>
        /// The settings service has to be wired in before BuildAsync runs, which is why
        /// construction and building are combined here.
        /// </summary>
        public static async Task<NotificationSettings> CreateAsync(ILocalSettingsService settingsService, bool forceUpdate=false)
        {
            var _settings = new NotificationSettings(settingsService);
            return await _settings.BuildAsync(forceUpdate);
        }

        public void Save()
        {
            _settingsService.SetBool("FirstLoginDone", true);
            // These keys are the ones BuildAsync reads on the next run, so saving makes later
            // builds see no change until the token, permission or version moves.
            _settingsService.SetString("CurrentFirebaseRegistrationToken",RegistrationId);
            _settingsService.SetString("CurrentVersion", AppVersion);
            _settingsService.SetInt("NotificationEnabled", Enabled);
        }

        private async Task<NotificationSettings> BuildAsync(bool forceUpdate)
        {
            var firebaseRegistrationTokenStored = _settingsService.GetString("CurrentFirebaseRegistrationToken");
            var notificationEnabledStored = _settingsService.GetInt("NotificationEnabled");
            var firstLoginDoneStored = _settingsService.GetBool("FirstLoginDone");
            var appVersionStored = _settingsService.GetString("CurrentVersion");
            var appIdStored = _settingsService.GetString("AppId");
            
            var currentRegistrationToken = CrossFirebasePushNotification.Current.Token;
            // When Forms is not initialized the platform service is not queried and notifications
            // count as enabled (1); otherwise true maps to 1 and false to 0, matching the int
            // stored under "NotificationEnabled".
            var notificationsEnabled = Xamarin.Forms.Forms.IsInitialized ? (await DependencyService.Get<IDeviceInfo>().NotificationsEnabled() ? 1 : 0) : 1;
            var currentAppVersion = CrossDeviceInfo.Current.AppVersion;

            var appVersionChanged = appVersionStored != currentAppVersion;
            var firebaseTokenChanged = firebaseRegistrationTokenStored != currentRegistrationToken;
            var enabledChanged = notificationEnabledStored != notificationsEnabled;

            // For example, a stored version "1.0" against a current "1.1" sets appVersionChanged
            // and fills the properties; with every value equal and FirstLoginDone saved, nothing
            // is assigned.
            if (!firstLoginDoneStored || forceUpdate || appVersionChanged || firebaseTokenChanged || enabledChanged)
            {
               BuildNew(appIdStored, currentRegistrationToken, notificationsEnabled, currentAppVersion);
            }

            return this;
        }


        /// <summary>
        /// True only when BuildNew ran with non-empty strings. Without it the strings stay null and
        /// Changed is false, even though Enabled keeps its default of 0, which passes the -1 check.
        /// </summary>
        public bool Changed()
        {
            return
                !string.IsNullOrEmpty(AppVersion)
                && !string.IsNullOrEmpty(AppId)
                && !string.IsNullOrEmpty(RegistrationId)
                && Enabled != -1;
        }

        private void BuildNew(string appId, string regId, int enabled, string appVersion)
        {
            // AppId comes from the stored "AppId" value, not from the device.
            AppId = appId;
            RegistrationId = regId;
            Enabled = enabled;
            AppVersion = appVersion;
        }
    }
}
