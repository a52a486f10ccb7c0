/*
 * A TabbedPage subtype whose constructor adds nothing to the base.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class ScrollableTabbedFixedPage : TabbedPage
    {
        public ScrollableTabbedFixedPage()
        {
        }
    }
}
