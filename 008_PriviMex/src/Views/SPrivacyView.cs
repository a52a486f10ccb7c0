/*
 * Builds a white framed card telling the user about an updated privacy notice, with an icon, three
 * lines of text and an OK button. Tapping the bold first line asks a browser service, fetched
 * through DependencyService, to open the full notice page. Pressing OK sets PrivacyAccepted and
 * raises SPrivacyViewClosingEventHandler so the subscriber can react, and the flag makes that
 * happen at most once per instance.
 */
using PriviMex.Dependencies;
using PriviMex.Services;
using PriviMex.Views.Item;
using Xamarin.Forms;
using System;

namespace PriviMex.Views
{
    public class SPrivacyView : ContentView
    {
        private const string PrivacyIconPath = "ic_privacy.png";
        private const string PrivacyText1 = "Abbiamo aggiornato la nostra informativa sulla privacy";
        private const string PrivacyText2 = "a seguito del nuovo Regolamento Europeo per la protezione dei dati personali.";
        private const string PrivacyText3 = "Cliccando su OK, dichiari di aver letto e accettato l’informativa sulla privacy.";

        /// <summary>
        /// Starts false and only the OK handler sets it to true; the internal setter keeps code
        /// outside the assembly from changing it.
        /// </summary>
        public bool PrivacyAccepted { get; internal set; }
        /// <summary>
        /// This is a plain delegate property rather than an event, so assigning it replaces any
        /// earlier handler; it is invoked with this view as sender.
        /// </summary>
        public EventHandler SPrivacyViewClosingEventHandler { get; set; }

        public SPrivacyView()
        {
            PrivacyAccepted = false;

            var acceptButton = new Button
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = "Ok"
            };
            acceptButton.Clicked += OnAcceptedPrivacy_Clicked;

            // The first line of text is the tappable one; the tap recognizer attached below is the
            // only way this view opens the full notice.
            var privacyLabel = new SUnderlineLabel
            {
                Text = PrivacyText1,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnShowPrivacy_Clicked;
            privacyLabel.GestureRecognizers.Add(tapGestureRecognizer);

            var privacyLabel2 = new Label
            {
                Text = PrivacyText2,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            var privacyLabel3 = new Label
            {
                Text = PrivacyText3,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            var frame = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(8, 8)
            };

            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new Image
                    {
                        // The icon path is resolved per platform by MediaService before it becomes
                        // the image source.
                        Source = MediaService.ResolveOSImagePath(PrivacyIconPath),
                        Aspect = Xamarin.Forms.Aspect.AspectFit,
                        HeightRequest = 64
                    },
                    privacyLabel,
                    privacyLabel2,
                    privacyLabel3,
                    acceptButton
                },
            };

            frame.Content = stackLayout;
            Content = frame;
        }

        private void OnShowPrivacy_Clicked(object sender, EventArgs e)
        {
            // GlobalInstance makes DependencyService return one shared IInvokeBrowser
            // implementation instead of creating a new one on each tap.
            DependencyService.Get<IInvokeBrowser>(
                DependencyFetchTarget.GlobalInstance).InvokeBrowser("http://www.quizprivacy.example/privacy.html");
        }

        void OnAcceptedPrivacy_Clicked(object sender, EventArgs e)
        {
            // This guard makes repeated OK taps raise the closing handler only once; the flag is
            // never reset, so a second acceptance needs a new view.
            if (!PrivacyAccepted)
            {
                PrivacyAccepted = true;
                SPrivacyViewClosingEventHandler?.Invoke(this, e);
            }
        }
    }
}
