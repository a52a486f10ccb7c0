/*
 * Runs the app start once StartCommand fires. It shows the school's image, checks connectivity and
 * fetches the remote configuration. Unless an exception is thrown, it then either replaces the
 * main page with the connectivity error, forced update, maintenance or login page, or opens a
 * stored learner's menu through CandidateStarter. IsBusy keeps a second run from starting while
 * one is in progress. IsRunningProperty mirrors the running state for the view, and the finally
 * block resets both flags on every path.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Pages;
using PriviMex.SettingsService;
using PriviMex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Splash screen: shows the driving school's start image while the app reads its remote
    /// configuration and decides which page comes next.
    /// </summary>
    public class StartViewModel : BaseViewModel
    {
        /// <summary>
        /// Passed to SetProperty so change notifications carry the names of the properties they
        /// belong to; each string equals its property's name.
        /// </summary>
        public const string StartImageSourcePropertyName = "StartImageSource";
        public const string IsRunningPropertyPropertyName = "IsRunningProperty";

        private string _startImageSource = string.Empty;
        private bool _isRunningProperty;
        private Command _startCommand;

        public StartViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
        }

        public string StartImageSource
        {
            get => _startImageSource;
            set => SetProperty(ref _startImageSource, value, StartImageSourcePropertyName);
        }

        public bool IsRunningProperty
        {
            get => _isRunningProperty;
            set => SetProperty(ref _isRunningProperty, value, IsRunningPropertyPropertyName);
        }

        public Command StartCommand
        {
            get
            {
                return _startCommand ?? (_startCommand = new Command(async () => await ExecuteStartCommand()));
            }
        }

        protected async Task ExecuteStartCommand()
        {
            // A second StartCommand while a start is running does nothing; the flag is cleared
            // only in finally.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                IsRunningProperty = true;

                // The image comes from local settings before any network check, so it is set even
                // when the start then stops on the connectivity error page.
                StartImageSource = DrivingSchoolService.GetDrivingSchoolImageUrl(SettingsService);

                // Anything but full Internet access (None, Local, ConstrainedInternet or Unknown)
                // ends the start on the error page, and the finally block still resets both flags.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Application.Current.MainPage = new ConnectivityErrorPage();
                    return;
                }

                await App.RemoteConfig.FetchData();

                // The remote config can stop the app: a forced update blocks it, a maintenance
                // keeps it on the notice; a server-down message is shown once and the start goes on.
                if (App.RemoteConfig.ForceUpdateEnabled())
                {
                    Application.Current.MainPage = new ForceUpdatePage();
                    return;
                }

                if (App.RemoteConfig.ServerMaintenanceEnabled())
                {
                    Application.Current.MainPage = new ServerMaintenancePage();
                    return;
                }

                App.RemoteConfig.ShowServerDownMessage();

                // Held until after the login page is set, so the alert is raised with the login
                // page already in place instead of over the splash page.
                string storedCandidateError = null;
                try
                {
                    var candidate = await CandidateStarter.LoadStoredCandidate(SettingsService);
                    // A null candidate means none is stored, so the start falls through to the
                    // login page without an alert.
                    if (candidate != null)
                    {
                        App.Candidate = candidate;
                        await CandidateStarter.DownloadAndOpenMenu(candidate, SettingsService);
                        return;
                    }
                }
                catch (Exception e)
                {
                    // A learner kept on this device whom the server now refuses signs in again.
                    storedCandidateError = e.Message;
                }

                Application.Current.MainPage = new SNavigationPage(new LoginPage());
                if (storedCandidateError != null)
                {
                    DisplayErrorAlert(storedCandidateError);
                }
            }
            catch (Exception e)
            {
                // Failures outside the stored-learner block, such as a failing FetchData, leave
                // the current main page in place and only show the message.
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsRunningProperty = false;
                IsBusy = false;
            }
        }
    }
}
