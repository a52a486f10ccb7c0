using System.Threading.Tasks;
using PriviMex.Pages;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The demo's first screen ("Trovami e Provami"): the learner picks the licence course to try,
    /// and the demo wizard opens for it.
    /// </summary>
    public class DemoViewModel : BaseViewModel
    {
        private const string DemoTitle = "Scegli il corso";

        private Command _demoCommand;

        public DemoViewModel(INavigation navigation)
        {
            Navigation = navigation;
            SettingsService = new LocalSettingsService();
            Title = DemoTitle;
        }

        public Command DemoCommand
        {
            get { return _demoCommand ?? (_demoCommand = new Command<EKid>(async (kid) => await ExecuteDemoCommand(kid))); }
        }

        protected async Task ExecuteDemoCommand(EKid kid)
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await Navigation.PushAsync(new WizardDemoPage(SettingsService, kid));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
