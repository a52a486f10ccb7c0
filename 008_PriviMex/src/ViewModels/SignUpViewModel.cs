using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Sign-up of a new account from the login; its e-mail step links back to the login.
    /// </summary>
    public class SignUpViewModel : SignUpWizardViewModel
    {
        private const string SignUpTitle = "Registrati";

        public SignUpViewModel(INavigation navigation) : base(navigation, SignUpTitle)
        {
        }

        protected override void StepCompleted(string message)
        {
            MessagingCenter.Send(this, message);
        }
    }
}
