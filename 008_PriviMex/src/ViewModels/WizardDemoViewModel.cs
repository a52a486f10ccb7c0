using System;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PriviMex.ContactDemo;
using PriviMex.GeoLocation;
using PriviMex.GeoLocationDatabase;
using PriviMex.Logger;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The demo wizard: the learner's name, the consent to share data, the position (published to
    /// the geolocation database so nearby schools can find the learner), then the download of
    /// the chosen course's demo content and the home menu as a demo learner. Each finished step
    /// tells the page to move on.
    /// </summary>
    public class WizardDemoViewModel : BaseViewModel
    {
        private const string WizardTitle = "Trovami e Provami";
        private const string UsernameMissingText = "Inserisci il tuo nome per continuare.";
        private const string CourseNotAvailableText = "Il corso scelto non è disponibile in prova.";

        private readonly EKid _kid;
        private string _username = string.Empty;

        private Command _checkUsernameCommand;
        private Command _privacyAcceptedCommand;
        private Command _enableGeolocationCommand;
        private Command _downloadCommand;

        public WizardDemoViewModel(INavigation navigation, ILocalSettingsService settingsService, EKid kid)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            _kid = kid;
            Title = WizardTitle;
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value, nameof(Username));
        }

        public Command CheckUsernameCommand
        {
            get { return _checkUsernameCommand ?? (_checkUsernameCommand = new Command(ExecuteCheckUsernameCommand)); }
        }

        public Command PrivacyAcceptedCommand
        {
            get { return _privacyAcceptedCommand ?? (_privacyAcceptedCommand = new Command(ExecutePrivacyAcceptedCommand)); }
        }

        public Command EnableGeolocationCommand
        {
            get { return _enableGeolocationCommand ?? (_enableGeolocationCommand = new Command(async () => await ExecuteEnableGeolocationCommand())); }
        }

        public Command DownloadCommand
        {
            get { return _downloadCommand ?? (_downloadCommand = new Command(async () => await ExecuteDownloadCommand())); }
        }

        /// <summary>
        /// Step 1: a name is needed.
        /// </summary>
        protected void ExecuteCheckUsernameCommand()
        {
            if (string.IsNullOrWhiteSpace(Username))
            {
                DisplayErrorAlert(UsernameMissingText);
                return;
            }
            Username = Username.Trim();
            MessagingCenter.Send(this, MessagingProtocol.DemoWizardGoAhead);
        }

        /// <summary>
        /// Step 2: reached only with the consent ticked (the page keeps Next off until then).
        /// </summary>
        protected void ExecutePrivacyAcceptedCommand()
        {
            SettingsService.SetBool(LocalSettingsService.PrivacyAccepted, true);
            MessagingCenter.Send(this, MessagingProtocol.DemoWizardGoAhead);
        }

        /// <summary>
        /// Step 3: with the location permission granted and location on, the position is
        /// published; without them the demo goes on and the school search asks again.
        /// </summary>
        protected async Task ExecuteEnableGeolocationCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var permission = Permission.Location;
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
                if (status != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                    status = results[permission];
                }

                if (status == PermissionStatus.Granted)
                {
                    await PublishPosition(SettingsService, Username, (int)_kid);
                }
            }
            catch (Exception e)
            {
                SLogger.Log(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
            MessagingCenter.Send(this, MessagingProtocol.DemoWizardGoAhead);
        }

        /// <summary>
        /// Step 4: the course's listing, then its demo content (quizzes, sheets marked Prova, demo
        /// media) for a demo learner without code, who is kept on this device.
        /// </summary>
        protected async Task ExecuteDownloadCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var listatoService = new ListatoService(App.Database, App.MobileMgrManager);
                await listatoService.GetInfoListati();
                var listato = await listatoService.GetListatoByKid((int)_kid);
                if (listato == null)
                {
                    throw new Exception(CourseNotAvailableText);
                }

                var candidate = new DemoCandidate(App.Database, App.MobileMgrManager, Username) { Listato = listato };
                await candidate.StartWithoutCode();
                await candidate.StoreCandidate();
                await candidate.StoreCodes();
                App.Candidate = candidate;

                await CandidateStarter.DownloadAndOpenMenu(candidate, SettingsService);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
                await Navigation.PopAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A demo learner's position is published again when the app starts or comes back to the
        /// front, once the Remote Config interval has passed since the last publication; the
        /// permission is not asked for again.
        /// </summary>
        public static async Task TrackPositionAgain(ILocalSettingsService settingsService)
        {
            try
            {
                if (App.Candidate is DemoCandidate candidate
                    && await DependencyService.Get<IGeolocatorService>().CanMakeRequest(App.RemoteConfig.GetGeolocationTrackingInterval())
                    && await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) == PermissionStatus.Granted)
                {
                    await PublishPosition(settingsService, candidate.GetUsername(), candidate.Listato?.Kid ?? 0);
                }
            }
            catch (Exception e)
            {
                SLogger.Log(e.Message);
            }
        }

        /// <summary>
        /// Leaving the demo (Esci or the upgrade to an account) takes the published position off
        /// the geolocation database.
        /// </summary>
        public static async Task RemovePosition(ILocalSettingsService settingsService)
        {
            try
            {
                await DependencyService.Get<IContactDemo>().RemoveEntry(await NotificationSettings.CreateAsync(settingsService, true));
            }
            catch (Exception e)
            {
                SLogger.Log(e.Message);
            }
        }

        /// <summary>
        /// With location on, the position is published to the geolocation database, where nearby
        /// schools find the learner.
        /// </summary>
        private static async Task PublishPosition(ILocalSettingsService settingsService, string username, int kid)
        {
            if (Geolocator.IsGeolocationEnabled)
            {
                var position = await new Geolocator(settingsService, 50d).GetPositionAsync(30);
                await DependencyService.Get<IGeolocatorService>().TrackPosition(new GeolocationEntry
                {
                    Username = username,
                    Kid = kid,
                    Coordinates = position,
                    Date = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    NotificationSettings = await NotificationSettings.CreateAsync(settingsService, true)
                });
            }
        }
    }
}
