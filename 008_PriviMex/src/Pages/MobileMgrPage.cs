/*
 * On appearing, waits for the view model's prompt for the mobile manager address, then replaces
 * the application's main page with a new StartPage.
 */
using PriviMex.ViewModels;
using PriviMex.Services;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class MobileMgrPage : BasePage
    {
        private MobileMgrViewModel ViewModel => BindingContext as MobileMgrViewModel;

        public MobileMgrPage()
        {
            BindingContext = new MobileMgrViewModel(Navigation, new LocalSettingsService());
        }

        protected override async void OnAppearing()
        {
            await ViewModel.AskMobileMgrAddress();

            Application.Current.MainPage = new StartPage(); 
        }
    }
}
