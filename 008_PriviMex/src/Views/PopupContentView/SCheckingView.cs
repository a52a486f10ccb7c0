/*
 * Builds a waiting popup that takes no input: a white rounded frame holding a message label and a
 * running orange activity indicator. It has no button and no click handler, so it cannot close
 * itself, and whoever shows it must remove it when the check finishes.
 */
using System;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class SCheckingView : ContentView
    {
        private const String WaitingText1 = "Attendere, verifica disponibilità posto in autoscuola...";

        public EventHandler SConnectionViewClosingEventHandler { get; set; }

        public SCheckingView()
        {
            var labelHeader = new Label
            {
                Text = WaitingText1,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            // IsRunning is set in the initializer and IsEnabled and IsVisible just after, so the
            // spinner animates as soon as the view appears without any later call.
            ActivityIndicator activityIndicator = new ActivityIndicator
            {
                Color = Color.Orange,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true
            };

            activityIndicator.IsEnabled = true;
            activityIndicator.IsVisible = true;

            var frame
                = new Frame
                {
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    CornerRadius = 8,
                    Margin = new Thickness(8, 8, 8, 8)
                };

            // Start alignment inside the centered frame keeps the label and the spinner stacked at
            // the top of the card.
            var contentLayout
                = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        labelHeader,
                        activityIndicator
                    }
                };

            frame.Content = contentLayout;
            this.Content = frame;
        }
    }
}
