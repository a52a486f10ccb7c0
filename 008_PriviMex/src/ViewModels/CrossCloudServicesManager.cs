/*
 * Links the logged-in candidate to the realtime cloud services and logs the account out when
 * another device signs in. Init authenticates and subscribes unless the app is in demo mode.
 * Subscribing sends this device's stored AppId and statistics and only then hooks state changes.
 * On each change, a null event resends the stored id, a matching cloud id does nothing, and a
 * different id runs ForceDisconnectAccountCommand when the remote login check is enabled. That
 * command unhooks and disconnects the services, alerts the user, resets the app and swaps the main
 * page for the login page.
 */
using PriviMex.Logger;
using PriviMex.SettingsService;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class CrossCloudServicesManager : BaseViewModel
    {
        private const string ForceDisconnectAccountAlertTitle = "Disconnessione";
        private const string ForceDisconnectAccountAlertText = "E' stato eseguito l'accesso da un altro dispositivo.\r\nVerrà eseguito il logout.";
        private const string ForceDisconnectAccountErrorText = "Errore nella disconnessione dell'account";

        //Attributes
        private ILocalSettingsService _localSettingsService;
        private Services.RealtimeDatabase.IServicesManager _serviceManager;

        //Local variables
        private readonly int _idAutoscuola;
        private Command _forceDisconnectAccountCommand;

        public CrossCloudServicesManager(ILocalSettingsService localSettingsService, Services.RealtimeDatabase.IServicesManager servicesManager, int idAutoscuola)
        {
            _localSettingsService = localSettingsService;
            _serviceManager = servicesManager;
            _idAutoscuola = idAutoscuola;
        }

        /// <summary>
        /// Errors from authentication or subscription are only logged, so the caller is not told
        /// and the manager stays unsubscribed.
        /// </summary>
        internal async Task Init()
        {
            try
            {
                if (!AppInDemo())
                {
                    await _serviceManager.Authenticate();
                    Subscribe();
                }
            }
            catch (Exception e)
            {
                SLogger.Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Reads the active code from App.Candidate, so it needs a candidate that has an active
        /// code.
        /// </summary>
        internal void Subscribe()
        {
            string codiceAttivo = App.Candidate.CodiceAttivo.StringaCodice;
            UpdateCurrentCloudAppId(codiceAttivo);
            _serviceManager.SubscribeToServices(codiceAttivo);
        }

        /// <summary>
        /// Removes the handler added in UpdateCurrentCloudAppId before disconnecting.
        /// </summary>
        internal void DismissCloudServices()
        {
            _serviceManager.OnStateChanged -= Current_OnStateChanged;
            _serviceManager.Disconnect();
        }

        /// <summary>
        /// Example: with a stored AppId X, a cloud report of X does nothing, while a report of Y
        /// forces a logout if the remote config allows it. Any exception is only printed.
        /// </summary>
        private void Current_OnStateChanged(object source, Services.RealtimeDatabase.ServicesEventArgs e)
        {
            try
            {
                string appId = _localSettingsService.GetString("AppId");
                // A null event does not compare ids; it resends the stored id, but only when the
                // code, the id and the manager are all present.
                if (e == null)
                {
                    string codiceAttivo = App.Candidate.CodiceAttivo.StringaCodice;
                    if (!string.IsNullOrEmpty(codiceAttivo) && !string.IsNullOrEmpty(appId) && _serviceManager != null)
                    {
                        _serviceManager.SendStoredAppId(codiceAttivo, appId);
                    }
                    return;
                }
                if (e.CurrentCloudServices.IsTheSame(appId))
                {
                    return;
                }
                if (App.RemoteConfig.LoginCheckEnabled())
                {
                    ForceDisconnectAccountCommand.Execute(null);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        public Command ForceDisconnectAccountCommand
        {
            get { return _forceDisconnectAccountCommand ?? (_forceDisconnectAccountCommand = new Command(async () => await ExecuteForceDisconnectAccountCommand())); }
        }

        /// <summary>
        /// The services are dismissed before the alert, so no further state change can start
        /// another logout while the alert is shown. IsBusy is set only after the user closes the
        /// alert.
        /// </summary>
        private async Task ExecuteForceDisconnectAccountCommand()
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                DismissCloudServices();
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(ForceDisconnectAccountAlertTitle, ForceDisconnectAccountAlertText, "Chiudi"));
                IsBusy = true;
                ResetApp(App.Candidate, true);
                // Runs on the UI thread and replaces the whole navigation stack with a login page
                // wrapped in SNavigationPage.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new Views.SNavigationPage(new Pages.LoginPage());
                });
            }
            catch (Exception ex)
            {
                DisplayErrorAlert(ForceDisconnectAccountErrorText);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Does nothing for a null or empty code. Empty DeviceInfo values become placeholders,
        /// giving for example "Unknown device - Unknown model". The stored AppId and the statistics
        /// are sent before the state handler is attached.
        /// </summary>
        internal void UpdateCurrentCloudAppId(string codiceAttivo)
        {
            if (!string.IsNullOrEmpty(codiceAttivo))
            {
                string manufacturer = !string.IsNullOrEmpty(DeviceInfo.Manufacturer) ? DeviceInfo.Manufacturer : "Unknown device";
                string model = !string.IsNullOrEmpty(DeviceInfo.Model) ? DeviceInfo.Model : "Unknown model";
                string device = manufacturer + " - " + model;
                string appId = _localSettingsService.GetString("AppId");
                _serviceManager.SendStoredAppId(codiceAttivo, appId);
                _serviceManager.UpdateStatistics(codiceAttivo, _idAutoscuola, appId, device);

                _serviceManager.OnStateChanged += Current_OnStateChanged;
            }
        }
    }
}
