using System.Threading.Tasks;
using PriviMex.Pages;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The sign-up entry of the login screen: opens the three-step sign-up wizard.
    /// </summary>
    public partial class LoginViewModel
    {
        private Command _signUpCommand;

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
                await Navigation.PushAsync(new SignUpPage(new SignUpViewModel(Navigation)));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
