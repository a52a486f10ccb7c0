/*
 * Draws a small red badge with a white border that shows a short text centred inside it, with that
 * text read and written through the Label property.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class NotificationCircle : Frame
    {
        private MagicLabel label;
        public string Label
        {
            // The getter returns an empty string and the setter does nothing while the inner label
            // is null, so Label only takes effect once the constructor has created it.
            get { return label == null ? string.Empty : label.Text; }
            set { if (label != null) label.Text = value; }
        }

        public NotificationCircle(string text)
        {
            HasShadow = false;
            label = new MagicLabel
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A corner radius of 12 on a 25 by 25 frame rounds the badge into a near-circle.
            CornerRadius = 12;
            HeightRequest = 25;
            WidthRequest = 25;
            BackgroundColor = Color.Red;
            BorderColor = Color.White;
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;
            Margin = 0;
            Padding = 0;
            Content = label;
            // This assignment must come after the inner label is created, because the setter
            // ignores values while that label is null.
            Label = text;
        }
    }
}
