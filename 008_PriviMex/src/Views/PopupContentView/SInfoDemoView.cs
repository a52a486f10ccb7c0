/*
 * Builds a notice popup for demo mode: an icon, a bold title, two explanatory paragraphs and an Ok
 * button inside a white frame. Pressing Ok sets InfoDemoAccepted and invokes
 * SPrivacyViewClosingEventHandler once. The flag stops any later taps, so repeated clicks before
 * the popup is removed raise no further callbacks.
 */
using System;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class SInfoDemoView: ContentView
    {
        #region Constant fields
        /// <summary>
        /// A bare file name, passed through MediaService.ResolveOSImagePath when the Image is built
        /// below rather than used directly as the image source.
        /// </summary>
        private const string headerImage    = "ic_info_blu.png";
        private const String infoDemoText1  = "Benvenuto nella modalità demo!";
        private const String infoDemoText2  = "Questa è la versione di prova di PriviMex.\n" +
                                              "Avrai accesso ad una selezione di quiz per argomento e fac-simile, oltre che ad alcune video lezioni.";

        private const String infoDemoText3  = "Per ottenere la versione completa dell'app, vai in una autoscuola DRAVOFEN e riceverai un codice di attivazione!\n" +
                                              "Usa la funzione di ricerca autoscuole per trovare l'autoscuola più vicina a te!";
        #endregion

        /// <summary>
        /// Starts false and becomes true on the first Ok tap; the internal setter leaves code
        /// outside the assembly able only to read it.
        /// </summary>
        public bool InfoDemoAccepted    { get; internal set; } 
        /// <summary>
        /// Assigned by the code that shows this popup; the null-conditional call below lets the
        /// button work even when it is left unset.
        /// </summary>
        public EventHandler SPrivacyViewClosingEventHandler { get; set; }

        public SInfoDemoView()
        {
            InfoDemoAccepted = false;

            Button button = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = "Ok",
                HorizontalOptions=LayoutOptions.CenterAndExpand
            };

            button.Clicked += OnInfoDemoAccepted_Clicked;

            var labelPrivacy1 = new Label
            {
                Text = infoDemoText1,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            var labelPrivacy2 = new Label
            {
                Text = infoDemoText2,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            var labelPrivacy3 = new Label
            {
                Text = infoDemoText3,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            var frame = new Frame()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(8, 8, 8, 8),
            };

            // Children stack top to bottom in this order, so the icon sits above the title and the
            // button comes last. HeightRequest 64 with AspectFit scales the icon to that height
            // without distorting it.
            var contentLayout =
                new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Image{ Source=MediaService.ResolveOSImagePath(headerImage), Aspect = Aspect.AspectFit, HeightRequest=64},
                        labelPrivacy1,
                        labelPrivacy2,
                        labelPrivacy3,
                        button
                    }               
                };

            frame.Content = contentLayout;            
            this.Content = frame;
        }

        private void OnInfoDemoAccepted_Clicked(object sender, EventArgs e)
        {
            // Only the first tap passes this check, because nothing clears the flag. The flag is
            // set before the callback is invoked, so a handler that reads it sees true.
            if (InfoDemoAccepted == false)
            {
                InfoDemoAccepted = true;
                SPrivacyViewClosingEventHandler?.Invoke(this, e);                
            }        
        }
    }
}
