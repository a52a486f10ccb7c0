/*
 * Signs the learner in and routes to the page that follows. ExecuteLoginCommand first trims the
 * username and validates the credentials. It then refreshes the listing catalogue and runs
 * FirstLogin on a new FullAccessCandidate. On success it places that candidate in App.Candidate
 * and branches on the number of codes returned. The other commands only push a page (password
 * rescue, demo, sign-up). Every command checks and sets the shared IsBusy flag and clears it in
 * finally, so taps made while one is running are ignored.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels.Interface;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Sign-in with the username and password of the account: the account's codes decide what
    /// follows (none: register one; one: straight in; several: pick one). Also opens sign-up,
    /// password rescue and the demo.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private const string LoginTitle = "Accedi";

        private string _username = string.Empty;
        private string _password = string.Empty;

        private Command _loginCommand;
        private Command _passwordRescueCommand;
        private Command _demoCommand;
        private Command _signUpCommand;

        public LoginViewModel(INavigation navigation)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = LoginTitle;
        }

        public string Username
        {
            get => _username;
            // The property name passed to the change notification comes from SignUpViewModelConst,
            // not from nameof.
            set => SetProperty(ref _username, value, SignUpViewModelConst.UsernamePropertyName);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value, SignUpViewModelConst.PasswordPropertyName);
        }

        public Command LoginCommand
        {
            get { return _loginCommand ?? (_loginCommand = new Command(async () => await ExecuteLoginCommand())); }
        }

        public Command PasswordRescueCommand
        {
            get { return _passwordRescueCommand ?? (_passwordRescueCommand = new Command(async () => await ExecutePasswordRescueCommand())); }
        }

        protected async Task ExecuteLoginCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                // Only the username is trimmed. The password is passed as typed, so leading or
                // trailing spaces remain part of it.
                var credentials = new Credentials
                {
                    Username = Username?.Trim(),
                    Password = Password
                };
                credentials.UsernamePasswordValidation();

                // The catalogue of listings comes first, so the codes of the account find their
                // listing stored.
                await new ListatoService(App.Database, App.MobileMgrManager).GetInfoListati();

                // A fresh candidate is built on every attempt. App.Candidate is replaced only
                // after FirstLogin succeeds, so a failed login leaves the previous value in place.
                var candidate = new FullAccessCandidate(App.Database, App.MobileMgrManager);
                var result = await candidate.FirstLogin(credentials);
                if (!result.Success())
                {
                    // A failed result is turned into an exception, so the catch below shows
                    // ErrorText and finally clears IsBusy.
                    throw new Exception(result.ErrorText);
                }

                App.Candidate = candidate;
                var codes = result.Codes;
                // A null list and an empty list are treated alike: the candidate is stored without
                // a code, and the user goes on to register one.
                if (codes == null || codes.Count == 0)
                {
                    // StoreCandidate is called only in this branch. With one or more codes, the
                    // candidate is handed to CandidateStarter or to CodeChoicePage instead.
                    await candidate.StoreCandidate();
                    await Navigation.PushAsync(new CodeRegistrationPage());
                }
                else if (codes.Count == 1)
                {
                    // With exactly one code, codes[0] is used directly and no choice is asked.
                    await CandidateStarter.LoginAndOpenMenu(candidate, codes[0], SettingsService);
                }
                else
                {
                    // The whole result is passed on, so the choice page receives every code
                    // returned.
                    await Navigation.PushAsync(new CodeChoicePage(result));
                }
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

        protected async Task ExecutePasswordRescueCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                // There is no catch here, so an exception from PushAsync leaves this method, while
                // finally still resets IsBusy.
                await Navigation.PushAsync(new PasswordRescuePage());
            }
            finally
            {
                IsBusy = false;
            }
        }

        public Command DemoCommand
        {
            get { return _demoCommand ?? (_demoCommand = new Command(async () => await ExecuteDemoCommand())); }
        }

        protected async Task ExecuteDemoCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await Navigation.PushAsync(new DemoPage());
            }
            finally
            {
                IsBusy = false;
            }
        }

        public Command SignUpCommand
        {
            get { return _signUpCommand ?? (_signUpCommand = new Command(async () => await ExecuteSignUpCommand())); }
        }

        protected async Task ExecuteSignUpCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                // The sign-up view model gets this same Navigation, so its pages are pushed on
                // this stack.
                await Navigation.PushAsync(new SignUpPage(new SignUpViewModel(Navigation)));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
