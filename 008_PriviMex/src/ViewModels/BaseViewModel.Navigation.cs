using System.Threading.Tasks;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Pages of other parts of the app that many view models open (from a notification, a home
    /// item or a scan button). Each part supplies its Push method in its own file of this class.
    /// </summary>
    public partial class BaseViewModel
    {
        protected async Task OpenAgendaPage()
        {
            await Task.Yield();
            PushAgendaPage();
        }

        protected async Task OpenDemoContact()
        {
            await Task.Yield();
            PushDemoContactPage();
        }

        protected async Task ExecuteOpenMessagingPageCommand()
        {
            await Task.Yield();
            PushMessagingPage();
        }

        protected async Task OpenScanPage()
        {
            await Task.Yield();
            PushScanPage();
        }

        partial void PushAgendaPage();

        partial void PushDemoContactPage();

        partial void PushMessagingPage();

        partial void PushScanPage();
    }
}
