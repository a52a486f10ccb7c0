/*
 * Collects a username and an email and, on the rescue command, builds a RescuePassword request,
 * rejects it when its Valid check fails, sends it through App.MobileMgrManager and shows either a
 * success alert or the error text. Both commands share IsBusy as a guard, so a tap while either is
 * running is ignored.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Services.MobileMgr;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class PasswordRescueViewModel : BaseViewModel
    {
        private const string RescueFailedAlertTitle = "Recupero fallito";

        private const string RescueFailedAlertText = "Compila almeno un campo!";

        private const string RescueSuccessAlertTitle = "Recupero completato";

        private const string RescueSuccessAlertText = "Ti abbiamo inviato una email con i dati richiesti!";

        public const string UsernamePropertyName = "Username";

        public const string EmailPropertyName = "Email";

        private Command _rescuePasswordCommand;

        private Command _notAlreadySignUpCommand;

        private string _username = string.Empty;

        private string _email = string.Empty;

        public PasswordRescueViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
            Title = "Recupero password";
        }

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                this.SetProperty<string>(ref this._username, value, UsernamePropertyName, null, null);
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                this.SetProperty<string>(ref this._email, value, EmailPropertyName, null, null);
            }
        }

        public Command RescuePasswordCommand
        {
            get
            {
                return _rescuePasswordCommand ?? (_rescuePasswordCommand = new Command(async () => await ExecuteRescuePasswordCommand()));
            }
        }

        protected async Task ExecuteRescuePasswordCommand()
        {
            // IsBusy is set inside the try so the finally always clears it, including on the early
            // return for an invalid request.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                var rescuePassword = new RescuePassword
                {
                    Username = Username,
                    Mail = Email
                };

                // An invalid request shows the "fill at least one field" alert and stops before
                // any service call.
                if (!rescuePassword.Valid)
                {
                    DisplayErrorAlert(RescueFailedAlertText);
                    return;
                }

                // The service call runs synchronously; Task.FromResult only wraps the finished
                // result, so this await does not move the work off the calling thread.
                var result = await Task.FromResult(App.MobileMgrManager.RescuePassword(rescuePassword));

                if (result.Success() == false)
                {
                    // A failed result is thrown so the catch below shows its ErrorText through the
                    // same DisplayErrorAlert path as other exceptions.
                    throw new Exception(result.ErrorText);
                }
                else
                {
                    await App.Current.MainPage.DisplayAlert(RescueSuccessAlertTitle,
                            RescueSuccessAlertText,
                            "Ok");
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

        public Command NotAlreadySignUpCommand
        {
            get
            {
                return _notAlreadySignUpCommand ?? (_notAlreadySignUpCommand = new Command(async () => await ExecuteNotAlreadySignUpCommand()));
            }
        }

        /// <summary>
        /// Returns to the previous page; an exception from navigation is swallowed and IsBusy is
        /// still cleared.
        /// </summary>
        protected async Task ExecuteNotAlreadySignUpCommand()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                await Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
