using System;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels.Interface;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The sign-up's three steps: a free username with a password, the e-mail typed twice (the
    /// account is created here), then the code the school gave. Each finished step tells the page
    /// to move on.
    /// </summary>
    public abstract class SignUpWizardViewModel : BaseViewModel, ISignUpViewModel
    {
        private const string UsernameTakenSuggestionText = "Prova con: ";

        private string _username = string.Empty;
        private string _password = string.Empty;
        private string _email = string.Empty;
        private string _repeatEmail = string.Empty;
        private string _registrationCode = string.Empty;

        private Command _checkLoginCommand;
        private Command _signUpCommand;
        private Command _registerCodeCommand;
        private Command _openScanPageCommand;
        private Command _alreadySignUpCommand;

        protected SignUpWizardViewModel(INavigation navigation, string title)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = title;
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value, SignUpViewModelConst.UsernamePropertyName);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value, SignUpViewModelConst.PasswordPropertyName);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value, SignUpViewModelConst.EmailPropertyName);
        }

        public string RepeatEmail
        {
            get => _repeatEmail;
            set => SetProperty(ref _repeatEmail, value, SignUpViewModelConst.RepeatEmailPropertyName);
        }

        public string RegistrationCode
        {
            get => _registrationCode;
            set => SetProperty(ref _registrationCode, value, SignUpViewModelConst.RegistrationCodePropertyName);
        }

        public Command CheckLoginCommand
        {
            get { return _checkLoginCommand ?? (_checkLoginCommand = new Command(async () => await ExecuteCheckLoginCommand())); }
        }

        public Command SignUpCommand
        {
            get { return _signUpCommand ?? (_signUpCommand = new Command(async () => await ExecuteSignUpCommand())); }
        }

        public Command RegisterCodeCommand
        {
            get { return _registerCodeCommand ?? (_registerCodeCommand = new Command(async () => await ExecuteRegisterCodeCommand())); }
        }

        public Command OpenScanPageCommand
        {
            get { return _openScanPageCommand ?? (_openScanPageCommand = new Command(async () => await OpenScanPage())); }
        }

        public Command AlreadySignUpCommand
        {
            get { return _alreadySignUpCommand ?? (_alreadySignUpCommand = new Command(async () => await ExecuteAlreadySignUpCommand())); }
        }

        private Credentials MakeCredentials()
        {
            return new Credentials
            {
                Username = Username?.Trim(),
                Password = Password,
                Mail = Email?.Trim()
            };
        }

        /// <summary>
        /// Step 1: the username must be free on the server; a taken one is answered with the
        /// server's text and the name it suggests instead.
        /// </summary>
        protected async Task ExecuteCheckLoginCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var credentials = MakeCredentials();
                credentials.UsernamePasswordValidation();

                var result = await Task.FromResult(App.MobileMgrManager.CheckLogin(credentials));
                if (!result.Success())
                {
                    throw new Exception(WithSuggestion(result.ErrorText, result.Suggest));
                }

                StepCompleted(MessagingProtocol.SignUpUsernameValidationCompleted);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Step 2: both e-mails must match and be well formed; then the account is created and
        /// kept on this device.
        /// </summary>
        protected async Task ExecuteSignUpCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var credentials = MakeCredentials();
                credentials.UsernamePasswordValidation();
                credentials.CompareMail(RepeatEmail?.Trim());
                credentials.MailValidation();

                var candidate = new FullAccessCandidate(App.Database, App.MobileMgrManager);
                var notificationSettings = await NotificationSettings.CreateAsync(SettingsService);
                var result = candidate.CreateAccount(credentials, notificationSettings, Listing);
                if (!result.Success())
                {
                    throw new Exception(WithSuggestion(result.ErrorText, result.Suggest));
                }

                await candidate.StoreCandidate();
                App.Candidate = candidate;

                StepCompleted(MessagingProtocol.SignUpAccountCompleted);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Step 3: the code is checked on the device, then registered by the server, which may
        /// refuse it; a registered code opens the app with it.
        /// </summary>
        protected async Task ExecuteRegisterCodeCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await CandidateStarter.RegisterCodeAndOpenMenu(App.Candidate, RegistrationCode, SettingsService);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task ExecuteAlreadySignUpCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await Navigation.PopAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>The listing the new account starts on (none: the server's default).</summary>
        protected virtual Listato Listing => null;

        /// <summary>Tells the page that a step is done; pages listen for their own view model's type.</summary>
        protected abstract void StepCompleted(string message);

        private static string WithSuggestion(string errorText, string suggest)
        {
            return string.IsNullOrEmpty(suggest) ? errorText : errorText + "\n" + UsernameTakenSuggestionText + suggest;
        }
    }
}
