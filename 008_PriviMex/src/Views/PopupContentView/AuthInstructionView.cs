/*
 * Builds a popup body with a header, a short tip, a "don't show again" checkbox and an OK button.
 * Ticking or clearing the checkbox updates DontShowInstructionAgain right away. OK only raises
 * InstructionEventHandler with the view as sender. A host therefore reads the flag inside that
 * callback to decide whether to show the popup next time. The flag starts false, matching the
 * unchecked box.
 */
using System;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class AuthInstructionView : ContentView
    {
        private const string HeaderText = "DRAVOFEN Drive";

        public EventHandler InstructionEventHandler { get; set; }
        public bool DontShowInstructionAgain { get; internal set; }

        public AuthInstructionView()
        {
            // The tip text is a local constant shown in the scrollable area below the header.
            const string _tip = "Connessione al simulatore DRAVOFEN Drive.";

            // Kept in step with the checkbox's initial IsChecked = false, so the flag is correct
            // even if the box is never touched.
            DontShowInstructionAgain = false;

            // Single rounded button; it is the only control that raises the host event.
            var acceptedButton = new Button
            {
                MinimumWidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#004E90"),
                CornerRadius = 8,
                TextColor = Color.FromHex("#FFFFFF"),
                Text = "Ok",
            };
            acceptedButton.Clicked += OnAcceptedButton_Clicked;

            var doNotShowMoreLabel = new Label
            {
                Text = "Non mostrare più",
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // Checkbox from the IntelliAbb control library, styled with the same blue used for the
            // OK button.
            var doNotShowAgainCheckBox = new IntelliAbb.Xamarin.Controls.Checkbox
            {
                Design = IntelliAbb.Xamarin.Controls.Design.Squared,
                IsChecked = false,
                CheckColor = Color.FromHex("#004E90"),
                OutlineColor = Color.FromHex("#004E90"),
                FillColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // The event delivers TappedEventArgs, so the handler below takes that type rather than
            // plain EventArgs.
            doNotShowAgainCheckBox.IsCheckedChanged += CheckBox_IsCheckedChanged;

            // Label on the left, checkbox on the right, centred as one row under the tip.
            var doNotShowAgainContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = 
                { 
                    doNotShowMoreLabel,
                    doNotShowAgainCheckBox
                }
            };

            var headerLabel = new Label
            {
                Text = HeaderText,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            var disclaimerLabel = new ExtendedLabel
            {
                Text = _tip,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label))
            };

            // Vertical order: header, scrollable tip, checkbox row, then OK at the bottom.
            var frameContainer = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(8, 8),
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        headerLabel,
                        new ScrollView
                        {
                            Content = disclaimerLabel
                        },
                        doNotShowAgainContainer,
                        acceptedButton
                    }
                }
            };

            Content = frameContainer;
        }

        private void CheckBox_IsCheckedChanged(object sender, TappedEventArgs e)
        {
            // The pattern match copies IsChecked only when the sender is that Checkbox type; any
            // other sender leaves the flag unchanged.
            if(sender is IntelliAbb.Xamarin.Controls.Checkbox cb)
            {
                DontShowInstructionAgain = cb.IsChecked;
            }
        }

        private void OnAcceptedButton_Clicked(object sender, EventArgs e)
        {
            // The sender is this view, so the host can cast it back and read
            // DontShowInstructionAgain; with no subscriber the tap does nothing.
            InstructionEventHandler?.Invoke(this, e);
        }
    }
}
