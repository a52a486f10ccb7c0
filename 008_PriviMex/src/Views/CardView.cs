/*
 * Styles each card's Frame by platform: Android gets a white frame with a shadow, iOS a flat white
 * frame with square corners, and any other platform a transparent one. Every card fills and
 * expands, and subclass constructors run afterwards, so they can override these values.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
	public class CardView: Frame
	{
		public CardView ()
		{
		    switch (Device.RuntimePlatform)
		    {
		        case Device.Android:
		            HasShadow = true;
		            BorderColor = Color.Transparent;
		            BackgroundColor = Color.FromHex("#FFFFFF"); // also white
		            break;

		        case Device.iOS:
		            HasShadow = false;
		            BorderColor = Color.Transparent;
		            BackgroundColor = Color.FromHex("#FFFFFF");
		            CornerRadius = 0;
		            break;

		        default:
		            HasShadow = false;
		            BorderColor = Color.Transparent;
		            BackgroundColor = Color.Transparent;
		            break;
		    }
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
        }
	}
}
