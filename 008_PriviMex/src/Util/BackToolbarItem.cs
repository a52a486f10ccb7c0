/*
 * Toolbar button with a cancel icon. Tapping it closes the top modal page of the navigation passed
 * to its constructor.
 */
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Util
{
    public class BackToolbarItem : ToolbarItem
    {
        private readonly INavigation Navigation;

        public BackToolbarItem(INavigation navigation)
        {
            Navigation = navigation;
            IconImageSource = MediaService.ResolveOSImagePath("ic_cancel_small.png");
            Order = ToolbarItemOrder.Primary;
        }

        protected override void OnClicked()
        {
            base.OnClicked();
            Navigation.PopModalAsync();
            return;
        }
    }
}
