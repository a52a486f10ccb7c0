/*
 * Hosts courses in a scrollable tabbed page. The constructor only sets the view model as the
 * binding context and binds the page's Title and IsBusy to the view model's properties of the same
 * names; it adds no tabs itself.
 */
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace PriviMex.Pages
{
    public class TabbedCoursesListPage : ScrollableTabbedPage
    {
        TabbedCoursesListViewModel ViewModel => BindingContext as TabbedCoursesListViewModel;

        public TabbedCoursesListPage(TabbedCoursesListViewModel viewModel)
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);
            BindingContext = viewModel;
            this.SetBinding(Page.TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(Page.IsBusyProperty, nameof(ViewModel.IsBusy));
        }
    }
}
