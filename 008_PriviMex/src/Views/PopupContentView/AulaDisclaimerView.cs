/*
 * Builds a popup body with a bold header, a scrollable disclaimer text and a row holding a refuse
 * button and an accept button. Each button first stores the outcome in DisclaimerAccepted (false
 * for refuse, true for accept) and then raises DisclaimerAcceptedEventHandler with the view as
 * sender. The host therefore handles both answers in one callback and reads the property to tell
 * them apart. The property starts false, so a popup closed without any click reads as not
 * accepted.
 */
using System;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    /// <summary>
    /// Vista per il disclaimer del privacy.
    /// </summary>
    public class AulaDisclaimerView : ContentView
    {
        private const string PrivacyIconPath = "ic_copyright.png";
        /// <summary>
        /// Header text; the "\r\n" splits it over two centred lines.
        /// </summary>
        private const string HeaderText = "DRAVOFEN Meet\r\nCondizioni del servizio";

        /// <summary>
        /// Evento da catturare al click dei bottoni.
        /// </summary>
        public EventHandler DisclaimerAcceptedEventHandler { get; set; }

        /// <summary>
        /// Valore di accettazione del disclaimer.
        /// </summary>
        public bool DisclaimerAccepted { get; internal set; }

        /// <summary>
        /// Costruttore per la view del disclaimer.
        /// </summary>
        public AulaDisclaimerView()
        {
            // The body text is a local constant; it goes inside a ScrollView below, so a text
            // taller than the space left can scroll while the header and buttons stay outside the
            // scrolled area.
            const string disclaimerText = "Gentile candidato, questa autoscuola utilizza DRAVOFEN MEET per permetterti di seguire le lezioni della patente anche a distanza, contemporaneamente alla lezione che si tiene nella tua scuola guida.\r\nDRAVOFEN MEET è un servizio che puoi usare perché sei iscritto all'autoscuola. Solo gli iscritti possono seguire le lezioni con DRAVOFEN MEET.\r\nGrazie a DRAVOFEN MEET potrai partecipare alle lezioni della tua autoscuola come se tu fossi in aula. Potrai intervenire, vedere animazioni e filmati proposti dal tuo insegnante e rispondere ai quiz direttamente dal tuo smartphone.\r\nTi ricordiamo che non potrai registrare la lezione o parti di essa, e nemmeno proiettarla o diffonderla utilizzando internet e/o piattaforme streaming, nemmeno gratuitamente.\r\nSolo il tuo insegnante potrà decidere di tenere una lezione a distanza, e lo farà utilizzando DRAVOFEN MEET. Ovviamente, non potrai registrare le lezioni di DRAVOFEN MEET o parti di esse a fini di lucro (per esempio, per venderle a qualche tuo amico o su internet), per offendere o deridere il tuo insegnante e la sua dignità e immagine o per altri scopi proibiti dalla legge.";

            // Sets the starting state explicitly, so reading the property before any click gives
            // "not accepted".
            DisclaimerAccepted = false;

            // Accept is drawn as the filled, rounded primary button; refuse below is drawn as text
            // only on a transparent background.
            var acceptedButton = new Button
            {
                MinimumWidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#004E90"),
                CornerRadius = 8,
                TextColor = Color.FromHex("#FFFFFF"),
                Text = "Accetto",
            };
            // Handlers are subscribed once in the constructor and stay attached for the life of
            // the view, so each click on either button raises the host event again.
            acceptedButton.Clicked += OnAcceptedButton_Clicked;

            var cancelButton = new Button
            {
                MinimumWidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                Text = "Rifiuto"
            };
            cancelButton.Clicked += OnCancelButton_Clicked;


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
                Text = disclaimerText,
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label))
            };

            // Child order fixes the layout: header on top, scrollable text in the middle, and the
            // button row at the bottom with refuse on the left and accept on the right.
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
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                cancelButton,
                                acceptedButton
                            }
                        }
                    }
                }
            };

            Content = frameContainer;
        }

        private void OnCancelButton_Clicked(object sender, EventArgs e)
        {
            // The flag is set before the event is raised, so the handler already sees the new
            // value.
            DisclaimerAccepted = false;
            // The sender passed on is this view, not the button, so a host can cast it back to
            // AulaDisclaimerView to read DisclaimerAccepted; with no subscriber the click only
            // updates the property.
            DisclaimerAcceptedEventHandler?.Invoke(this, e);
        }

        private void OnAcceptedButton_Clicked(object sender, EventArgs e)
        {
            DisclaimerAccepted = true;
            // Same event as refuse; only the flag value set just above differs.
            DisclaimerAcceptedEventHandler?.Invoke(this, e);
        }
    }
}
