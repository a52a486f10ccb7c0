using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The demo's "Registra codice" item: turns the demo into an account.
    /// </summary>
    public partial class HomeViewModel
    {
        async partial void PushUpgradeAccountPage()
        {
            await Navigation.PushAsync(new UpgradeAccountPage(new UpgradeAccountViewModel(Navigation)));
        }
    }
}
