/*
 * Builds a waiting popup with a message, a running activity indicator and a cancel button. The
 * button is the only way this view reports closing: it sets Dismiss and then invokes
 * SConnectionViewClosingEventHandler, so a listener can read Dismiss to learn that the user
 * cancelled.
 */
using System;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class SConnectionView : ContentView
    {
        private const String WaitingText1 = "Attendere, connessione in corso...";

        public EventHandler SConnectionViewClosingEventHandler { get; set; }
        /// <summary>
        /// False from construction until the cancel button is pressed. The setter is internal, so
        /// code outside the assembly can only read it, and nothing in this view resets it.
        /// </summary>
        public Boolean Dismiss { get; internal set; }

        public SConnectionView()
        {
            Dismiss = false;

            Button button = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = "Annulla",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            button.Clicked += DismissPopup_Clicked;

            var labelHeader = new Label
            {
                Text = WaitingText1,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            ActivityIndicator activityIndicator = new ActivityIndicator
            {
                Color = Color.FromHex("#004E90"),
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true
            };

            activityIndicator.IsEnabled = true;
            activityIndicator.IsVisible = true;

            var frame = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 8,
                Margin = new Thickness(8, 8, 8, 8)
            };

            var contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Children = { labelHeader, activityIndicator, button }
            };

            frame.Content = contentLayout;
            this.Content = frame;
        }

        private void DismissPopup_Clicked(object sender, EventArgs e)
        {
            // Set before the callback is invoked so the listener already sees true. If no callback
            // is assigned, the flag still changes and can be checked later.
            Dismiss = true;

            if (SConnectionViewClosingEventHandler != null)
            {
                SConnectionViewClosingEventHandler.Invoke(this, e);
            }
        }
    }
}
