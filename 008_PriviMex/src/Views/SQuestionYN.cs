/*
 * Shows a centred question over two equal-width buttons, No on the left and Yes on the right. The
 * buttons are exposed as properties because the view handles no taps itself; the owner attaches
 * their commands.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// A question with a yes and a no button; the owner gives the buttons their command.
    /// </summary>
    public class SQuestionYN : ContentView
    {
        public Button ButtonYes { get; }
        public Button ButtonNo { get; }

        public SQuestionYN(string question)
        {
            // The two colour arguments are swapped between Yes and No, so the buttons show
            // opposite colourings of the same pair.
            ButtonYes = new SFormButton("#004E90", "#FFFFFF") { Text = "Sì", HorizontalOptions = LayoutOptions.FillAndExpand };
            ButtonNo = new SFormButton("#FFFFFF", "#004E90") { Text = "No", HorizontalOptions = LayoutOptions.FillAndExpand };

            Content = new StackLayout
            {
                Spacing = 10,
                Children =
                {
                    new Label
                    {
                        Text = question,
                        TextColor = Color.FromHex("#004E90"),
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { ButtonNo, ButtonYes }
                    }
                }
            };
        }
    }
}
