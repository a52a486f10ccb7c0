using PriviMex.Pages;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Opens the app's main shell, the tabbed menu, in place of the start or login screens.
    /// </summary>
    public static partial class CandidateStarter
    {
        static partial void ShowMenuPage()
        {
            Application.Current.MainPage = new MenuPage();
        }
    }
}
