using PriviMex.Model.Entities;
using PriviMex.Util;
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

        /// <summary>
        /// Once the account is created the learner is no longer a demo one: the published position goes.
        /// </summary>
        protected override async void StepCompleted(string message)
        {
            if (message == MessagingProtocol.SignUpAccountCompleted)
            {
                await WizardDemoViewModel.RemovePosition(SettingsService);
            }
            MessagingCenter.Send(this, message);
        }
    }
}
