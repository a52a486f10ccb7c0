/*
 * Asks the user for the web-services address through a popup and passes the result to
 * App.SetIndirizzoWebServices; the constructor ignores its arguments.
 */
using System.Threading.Tasks;
using PriviMex.Pages;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class MobileMgrViewModel : BaseViewModel
    {
        public MobileMgrViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {
            
        }

        public async Task AskMobileMgrAddress()
        {
            var indirizzoMobileMgr = await OpenMobileMgrPopup();

            App.SetIndirizzoWebServices(indirizzoMobileMgr);
        }
    }
}
