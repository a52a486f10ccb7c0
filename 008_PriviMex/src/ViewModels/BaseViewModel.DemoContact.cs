using PriviMex.ContactDemo;
using PriviMex.Pages;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The demo-contact part of the base view model: the school's offer a demo notification opens.
    /// </summary>
    public partial class BaseViewModel
    {
        async partial void PushDemoContactPage()
        {
            var viewModel = new DemoContactViewModel(Navigation, SettingsService ?? new LocalSettingsService(),
                DependencyService.Get<IContactDemo>(), DependencyService.Get<IContactDemoChatService>());
            await Navigation.PushAsync(new DemoContactPage(viewModel));
        }
    }
}
