using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The badges entry of the account tab.
    /// </summary>
    public partial class AccountSettingsViewModel
    {
        async partial void PushBadgePage()
        {
            await Navigation.PushAsync(new BadgePage());
        }
    }
}
