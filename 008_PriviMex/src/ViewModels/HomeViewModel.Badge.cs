using PriviMex.Pages;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The badge toolbar item of the home page.
    /// </summary>
    public partial class HomeViewModel
    {
        async partial void PushBadgePage()
        {
            await Navigation.PushAsync(new BadgePage());
        }
    }
}
