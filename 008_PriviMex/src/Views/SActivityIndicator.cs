/*
 * A vertically centred activity indicator, 40 units wide, using colour #004E90 unless another
 * colour is passed; both constructors share Init.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SActivityIndicator : ActivityIndicator
    {
        public SActivityIndicator()
        {
            Init(Color.FromHex("#004E90"));
        }

        public SActivityIndicator(Color color)
        {
            Init(color);
        }

        private void Init(Color color)
        {
            Color = color;
            VerticalOptions = LayoutOptions.Center;
            WidthRequest = 40;
        }
    }
}
