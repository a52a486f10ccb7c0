/*
 * Shows a quiz mistake as a centered white card: the error's title, a thin blue divider, its body
 * and, when a correct translation is present, a caption with that translation in bold. The
 * ErroreQuiz passed to the constructor is read once, so later changes to its strings do not reach
 * the labels. A Chiudi button forwards its click to ClosingEventHandler and leaves it to the
 * subscriber to dismiss the card.
 */
using Xamarin.Forms;
using PriviMex.Model.Entities;
using System;

namespace PriviMex.Views
{
    public class SQuizErrorView : ContentView
    {
        private const string traduzioneLabelText = "La traduzione corretta avrebbe dovuto essere:";

        private MagicLabel labelTitolo;
        private MagicLabel labelCorpo;
        private MagicLabel labelTraduzioneTitolo;
        private MagicLabel labelTraduzioneCorpo;
        private ErroreQuiz _erroreQuiz;

        public EventHandler ClosingEventHandler { get; set; }

        /// <summary>
        /// Corpo and TraduzioneOk are read through Length, so both must be non-null; an empty
        /// string hides the matching labels instead.
        /// </summary>
        public SQuizErrorView(ErroreQuiz erroreQuiz)
        {
            _erroreQuiz = erroreQuiz;

            labelTitolo = new MagicLabel {
                Text = _erroreQuiz.Titolo,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000")
            };

            labelCorpo = new MagicLabel{
                Text = _erroreQuiz.Corpo,
                IsVisible = _erroreQuiz.Corpo.Length > 0,
                TextColor = Color.FromHex("#000000")
            };

            // The caption and the translation use the same visibility test, so they appear or
            // disappear together.
            labelTraduzioneTitolo = new MagicLabel
            {
                Text = traduzioneLabelText,
                TextColor = Color.FromHex("#000000"),
                IsVisible = _erroreQuiz.TraduzioneOk.Length > 0
            };

            labelTraduzioneCorpo = new MagicLabel
            {
                Text = _erroreQuiz.TraduzioneOk,
                TextColor = Color.FromHex("#000000"),
                IsVisible = _erroreQuiz.TraduzioneOk.Length > 0,
                FontAttributes = FontAttributes.Bold
            };

            // The bottom margin of -8 pulls the button 8 units down toward the frame's lower edge.
            var closeButton = new Button
            {
                Margin = new Thickness(0, 0, 0, -8),
                Text = "Chiudi",
                WidthRequest = 75,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#004E90"),
                HorizontalOptions = LayoutOptions.End,
            };

            closeButton.Clicked += OnCloseButton_Clicked;

            var frame = new Frame
            {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 0)
            };
           
            // The nested StackLayout, 1 unit high with a blue background, serves as a horizontal
            // rule under the title.
            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    labelTitolo,
                    new StackLayout
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#004E90")
                    },
                    labelCorpo,
                    labelTraduzioneTitolo,
                    labelTraduzioneCorpo,
                    closeButton
                }
            };

            frame.Content = stackLayout;
            Content = frame;
        }

        void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            // The null-conditional invoke means the button does nothing when no handler has been
            // assigned.
            ClosingEventHandler?.Invoke(this, e);
        }
    }
}
