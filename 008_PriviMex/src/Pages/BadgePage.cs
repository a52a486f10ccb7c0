using Xamarin.Forms;
using PriviMex.ViewModels;
using Xamarin.Forms.Xaml;
using PriviMex.Views;

namespace PriviMex.Pages
{
    /// <summary>
    /// A tabbed page titled for the user's achievements: the fac-simile medals and the topic
    /// belts.
    /// </summary>
    public class BadgePage : ScrollableTabbedFixedPage
    {
        public BadgePage()
        {
            
            Title = "I tuoi successi";
            AddTabs();
        }

        /// <summary>
        /// The medals and the belts of the active code, each tab added once its badges are read.
        /// </summary>
        private async void AddTabs()
        {
            try
            {
                var facSimileViewModel = new BadgeFacSimileViewModel();
                await facSimileViewModel.LoadBadges();
                Children.Add(new BadgeFacSimilePage(facSimileViewModel));

                var topicsViewModel = new BadgeTopicsViewModel();
                await topicsViewModel.LoadBadges();
                Children.Add(new BadgeTopicsPage(topicsViewModel));
            }
            catch (System.Exception)
            {
                await DisplayAlert(Title, Util.Strings.BadgeLoadingTextError, Util.Strings.Close);
            }
        }
        
    }
}
