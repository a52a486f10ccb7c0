/*
 * Navigation page whose only change from the base page is setting the bar text color to white.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SNavigationPage : NavigationPage
    {
        public SNavigationPage(Xamarin.Forms.Page root) : base(root)
        {
            BarTextColor = Color.FromHex("#FFFFFF");
        }
    }
}
