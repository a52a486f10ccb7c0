/*
 * Builds a one-row chat input bar: a white Grid holding a text entry in the left column and a send
 * button in the right, placed inside this StackLayout. Both controls are public fields, so the
 * owning page can read the typed text and attach the send handler.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PriviMex.Views.MessagingComponents {
	public class SMessagingInputBox : StackLayout {

		public Entry MessageTextInput;
		public Button SendButton;
		private const string SendButtonText = "Invia";

        public SMessagingInputBox() {
            Grid gridSimple = new Grid {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            gridSimple.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths 0.80 and 0.20 split the row four to one between the entry and the
            // button.
            gridSimple.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.80, GridUnitType.Star) });
            gridSimple.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.20, GridUnitType.Star) });

			MessageTextInput = new SEntry() {
				Keyboard = Keyboard.Chat,
				Placeholder = "Scrivi un messaggio...",
			};
			SendButton = new SFormButton("#004E90", "#FFFFFF") {
				Text = SendButtonText,
			};
			gridSimple.Children.Add(MessageTextInput, 0, 0);
			gridSimple.Children.Add(SendButton, 1, 0);

            Children.Add(gridSimple);
        }
    }
}
