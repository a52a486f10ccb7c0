using PriviMex.Model.Entities;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Turns the demo into an account in the sign-up's three steps; the account is created on the
    /// course tried in the demo.
    /// </summary>
    public class UpgradeAccountViewModel : SignUpWizardViewModel
    {
        private const string UpgradeTitle = "Registra il tuo account";

        public UpgradeAccountViewModel(INavigation navigation) : base(navigation, UpgradeTitle)
        {
        }

        protected override Listato Listing => App.Candidate?.Listato;

        protected override void StepCompleted(string message)
        {
            MessagingCenter.Send(this, message);
        }
    }
}
