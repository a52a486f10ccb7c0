/*
 * A Label subtype whose constructor sets nothing, so it behaves as Label.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SingleLineLabel : Label
    {
        public SingleLineLabel ()
        {
        }
    }
}
