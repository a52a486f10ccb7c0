using Xamarin.Forms;
using PriviMex.ViewModels;
using Xamarin.Forms.Xaml;
using PriviMex.Views;

namespace PriviMex.Pages
{
    /// <summary>
    /// A tabbed page titled for the user's achievements. Its tabs come from
    /// ScrollableTabbedFixedPage.
    /// </summary>
    public class BadgePage : ScrollableTabbedFixedPage
    {
        public BadgePage()
        {
            
            Title = "I tuoi successi";
        }
        
    }
}
