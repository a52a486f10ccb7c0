/*
 * Label subclass with nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SUnderlineLabel : Label
    {
        public SUnderlineLabel()
        {
        }
    }
}
