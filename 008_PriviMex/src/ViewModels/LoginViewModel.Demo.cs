using System.Threading.Tasks;
using PriviMex.Pages;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The demo entry of the login screen ("Modalità Trovami e Provami"): opens the choice of the
    /// licence course.
    /// </summary>
    public partial class LoginViewModel
    {
        private Command _demoCommand;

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
    }
}
