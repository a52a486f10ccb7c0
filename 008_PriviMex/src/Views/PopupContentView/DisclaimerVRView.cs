/*
 * Builds a popup card in code that warns that the videos need a VR headset and offers a "do not
 * show again" switch. The layout is fixed in the constructor. The only interaction is the OK
 * button: its handler turns the switch state into the public showDisclaimerAgain flag and then
 * raises DisclaimerViewClosingEventHandler. The host should read the flag inside that callback or
 * after it.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
   
    /// <summary>
    /// Self-contained view with no bindings; all text, colours and sizes are fixed constants set in
    /// the constructor.
    /// </summary>
    public class DisclaimerVRView : ContentView
    {
        #region "Private Constant"

        /// <summary>
        /// File name of the headset icon, passed to MediaService.ResolveOSImagePath rather than
        /// used as the source directly.
        /// </summary>
        const string VrImagePath = "ic_cardboard.png";
        const string VrDisclaimerText = "Per la visione di questi video è necessario l'utilizzo di un visore VR.";
        const string DoNotShowAgainText = "Non mostrare più";
        const string OkButtonText = "Ok";

        #endregion

        #region "Public properties and field"

        /// <summary>
        /// The setter is internal, so only code in this assembly can subscribe; the view invokes it
        /// with itself as sender.
        /// </summary>
        public EventHandler DisclaimerViewClosingEventHandler { get; internal set;}
        /// <summary>
        /// Starts false and is written only when OK is clicked, so a host that dismisses the view
        /// another way will read false.
        /// </summary>
        public bool showDisclaimerAgain = false;

        #endregion

        #region "Private properties"

        /// <summary>
        /// Kept as a field because the click handler reads its IsToggled value when the view
        /// closes.
        /// </summary>
        Switch doNotShowAgainSwitch;
        #endregion

        #region "Constructor"

        public DisclaimerVRView()
        {
            // The narrow transparent button is right-aligned by LayoutOptions.End, so it sits at
            // the bottom-right of the card.
            var okButton = new Button
            {
                Text = OkButtonText,
                WidthRequest= 50,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                HorizontalOptions = LayoutOptions.End,
            };
            // This is the only handler wired up; the view has no other way to raise its closing
            // event.
            okButton.Clicked += OnCloseButton_Clicked;

            // Starts off, so clicking OK without touching it gives showDisclaimerAgain = true.
            doNotShowAgainSwitch = new Switch
            {
                IsToggled = false
            };

            // A white Frame centred on screen with a 24/8 margin holds a vertical stack of icon
            // row, switch row and OK button.
            Content = new Frame()
            {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(24, 8),
                Content = new StackLayout()
                {
                    Children = {
                        new StackLayout{
                            // The icon and disclaimer label sit side by side; the label's 8-unit
                            // left margin separates it from the 64-wide icon.
                            Orientation = StackOrientation.Horizontal,
                            Children = {
                                new FFImageLoading.Forms.CachedImage
                                {
                                       Source = MediaService.ResolveOSImagePath(VrImagePath),
                                       Aspect = Aspect.AspectFit,
                                       HorizontalOptions = LayoutOptions.Center,
                                       WidthRequest = 64
                                },
                                new Label()
                                {
                                    Margin = new Thickness(8, 0, 0, 0),
                                    FormattedText = VrDisclaimerText,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = Color.FromHex("#000000"),
                                    FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label))
                                }
                            }
                        },
                        new StackLayout()
                        {
                            Margin = new Thickness(0, 8, 0, 0),
                            Orientation = StackOrientation.Horizontal,
                            Children ={
                                doNotShowAgainSwitch,
                                new Label()
                                {
                                    Text = DoNotShowAgainText,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = Color.FromHex("#000000"),
                                    FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label))
                                }
                            }
                        },
                        okButton
                    }
                }
            };
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Updates the flag before raising the event, so subscribers always see the current choice.
        /// </summary>
        void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            // Inverted because the switch means "do not show": toggled on gives false, left off
            // gives true.
            showDisclaimerAgain = !doNotShowAgainSwitch.IsToggled;
            // Null-conditional, so clicking with no subscriber only updates the flag and nothing
            // closes the view.
            DisclaimerViewClosingEventHandler?.Invoke(this, e);
        }

        #endregion
    }
}
