/*
 * Builds one legend row: a 20×20 square in the given hex colour followed by a black title, both
 * taken from the constructor.
 */
using Xamarin.Forms;

namespace PriviMex.Views.Review {
    /// <summary>
    /// Box Color and Section Title
    /// </summary>
    public class SReviewTopicBox {
        private readonly string _hexBoxColor;
        private string _title;

        public SReviewTopicBox(string hexBoxColor, string title) {
            _hexBoxColor = hexBoxColor;
            _title = title;
        }

        public View Build() {
            var result = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,

                Text = _title,
                TextColor = Color.FromHex("#000000")
            };

            // Color.FromHex reads the stored hex string each time Build runs.
            var box = new BoxView {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Color = Color.FromHex(_hexBoxColor)
            };


            // The box is listed first, so the square sits left of the title, which is cut off at
            // its end when the row is too narrow.
            return new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,

                Children = { box, result }
            };
        }
    }
}
