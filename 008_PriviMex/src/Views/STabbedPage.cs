/*
 * TabbedPage subclass with an empty constructor and no behavior of its own.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class STabbedPage : TabbedPage
    {
        public STabbedPage()
        {
        }
    }
}
