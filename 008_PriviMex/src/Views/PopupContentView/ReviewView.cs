/*
 * Builds a popup rating card with prompt texts, a row of five tappable star images and three
 * buttons. Tapping a star stores its ClassId ("1" to "5") in StarInputResult, enables the vote
 * button, hides the body text, turns the header into a large caption and fills every star up to
 * the tapped one. The buttons do no work themselves: each forwards its click, with this view as
 * sender, to one of three EventHandler properties set by the hosting code. The host can then read
 * StarInputResult when the feedback handler fires.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views.PopupContentView
{
    public class ReviewView : ContentView
    {
        /// <summary>
        /// Header caption for each rating from one to five stars, applied by the matching selection
        /// method.
        /// </summary>
        private const string OneStarTextReview = "Pessima";
        private const string TwoStarsTextReview = "Così così";
        private const string ThreeStarsTextReview = "Discreta";
        private const string FourStarsTextReview = "Mi è piaciuta";
        private const string FiveStarsTextReview = "Eccezionale";

        /// <summary>
        /// Initial header, body and footer texts; after the first star tap the body is hidden and
        /// the header text is replaced.
        /// </summary>
        private const string HeaderReviewPage = "Stiamo lavorando per fornirti un'esperienza sempre migliore.";
        private const string BodyReviewPage = "Apprezzeremmo un tuo giudizio.";
        private const string FooterReviewPage = "Il punteggio massimo che possiamo ottenere :)";

        /// <summary>
        /// File names resolved once through MediaService in the constructor and shared by all five
        /// stars.
        /// </summary>
        private const string StarFilledImagePath = "ic_star_small.png";
        private const string StarEmptyImagePath = "ic_star_empty.png";

        private const int StarWidth = 32;
        private const int SmallSize = 14;

        /// <summary>
        /// Kept as fields so each selection method can set all five sources; their ClassId values
        /// identify the tapped star.
        /// </summary>
        private CachedImage oneStarImage;
        private CachedImage twoStarsImage;
        private CachedImage threeStarsImage;
        private CachedImage fourStarsImage;
        private CachedImage fiveStarsImage;
        /// <summary>
        /// Kept as a field because it starts disabled and the tap handler enables it.
        /// </summary>
        private Button voteButton;
        private Label labelHeader;
        private Label labelBody;
        private readonly FileImageSource _starFilledImageSource;
        private FileImageSource _starEmptyImageSource;

        /// <summary>
        /// Holds the tapped star's ClassId, "1" to "5"; it stays null until the first tap, and each
        /// later tap overwrites it.
        /// </summary>
        public string StarInputResult { get; set; }

        /// <summary>
        /// Set by the host and invoked by the close button; a click has no effect while it is null.
        /// </summary>
        public EventHandler ClosingEventHandler { get; set; }

        /// <summary>
        /// Set by the host and invoked by the "not now" button; a click has no effect while it is
        /// null.
        /// </summary>
        public EventHandler NotNowEventHandler { get; set; }

        /// <summary>
        /// Set by the host and invoked by the vote button, which can only be clicked after a star
        /// has set StarInputResult.
        /// </summary>
        public EventHandler FeedbackEventHandler { get; set; }

        public ReviewView()
        {
            // The sources are resolved before the stars are built because every star starts out
            // with the empty source.
            _starFilledImageSource = MediaService.ResolveOSImagePath(StarFilledImagePath);
            _starEmptyImageSource = MediaService.ResolveOSImagePath(StarEmptyImagePath);
            // ClassId carries the star's rating as text; the tap handler copies it into
            // StarInputResult and switches on it.
            oneStarImage = new CachedImage { WidthRequest = StarWidth, HorizontalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit, Source = _starEmptyImageSource, ClassId = "1" };
            twoStarsImage = new CachedImage { WidthRequest = StarWidth, HorizontalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit, Source = _starEmptyImageSource, ClassId = "2" };
            threeStarsImage = new CachedImage { WidthRequest = StarWidth, HorizontalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit, Source = _starEmptyImageSource, ClassId = "3" };
            fourStarsImage = new CachedImage { WidthRequest = StarWidth, HorizontalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit, Source = _starEmptyImageSource, ClassId = "4" };
            fiveStarsImage = new CachedImage { WidthRequest = StarWidth, HorizontalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit, Source = _starEmptyImageSource, ClassId = "5" };

            labelHeader = new Label
            {
                Text = HeaderReviewPage,
                FontSize = SmallSize,
                TextColor = Xamarin.Forms.Color.FromHex("#000000")
            };

            labelBody = new Label
            {
                Text = BodyReviewPage,
                FontSize = SmallSize,
                TextColor = Xamarin.Forms.Color.FromHex("#000000"),
            };

            var starsStackLayout = new StackLayout
            {
                Margin = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    oneStarImage,
                    twoStarsImage,
                    threeStarsImage,
                    fourStarsImage,
                    fiveStarsImage
                }
            };

            var closeButton = new Button
            {
                Text = "Chiudi".ToUpper(),
                BackgroundColor = Color.Transparent,
                TextColor = Xamarin.Forms.Color.FromHex("#004E90"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
            };

            closeButton.Clicked += CloseButton_Clicked;

            var notNowButton = new Button
            {
                Text = "Non ora".ToUpper(),
                BackgroundColor = Color.Transparent,
                TextColor = Xamarin.Forms.Color.FromHex("#004E90"),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 8, 0),
            };
            notNowButton.Clicked += NotNowButton_Clicked;

            
            // Starts disabled, so no rating can be submitted before a star is tapped.
            voteButton = new Button
            {
               
                Text = "Valuta".ToUpper(),
                BackgroundColor = Color.Transparent,
                TextColor = Xamarin.Forms.Color.FromHex("#004E90"),
                IsEnabled = false,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
            };

            voteButton.Clicked += ValutaButton_Clicked;

            var bottomButtonsStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                   closeButton,
                   notNowButton,
                   voteButton
                }
            };


            // A white, centred frame with side margins holds the whole card, so it sits as a
            // floating box inside the host.
            var mainFram = new Xamarin.Forms.Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 0, 15, 0),
            };

            var mainStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    labelHeader,
                    labelBody,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new Label {HorizontalOptions = LayoutOptions.StartAndExpand, Text = FooterReviewPage, FontSize = SmallSize, TextColor = Xamarin.Forms.Color.FromHex("#000000"),},
                            new CachedImage
                            {
                                HorizontalOptions = LayoutOptions.End,
                                WidthRequest = 50,
                                Margin = new Thickness(0, 0, 10, 0),
                                Source = MediaService.ResolveOSImagePath("ic_arrow.png"),
                                Aspect = Aspect.AspectFit
                            }
                        }

                    },
                    starsStackLayout,
                    bottomButtonsStackLayout
                }
            };
            mainFram.Content = mainStackLayout;
            Content = mainFram;

            // Tap handling is attached last because OnStarTapped adds the recognizer to each of
            // the five star fields, which must already exist.
            OnStarTapped();
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            ClosingEventHandler?.Invoke(this, e);
        }

        private void NotNowButton_Clicked(object sender, EventArgs e)
        {
            NotNowEventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Fires only after a star tap has enabled the button, so StarInputResult already holds a
        /// rating when the host is notified.
        /// </summary>
        private void ValutaButton_Clicked(object sender, EventArgs e)
        {
            FeedbackEventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Registers a single TapGestureRecognizer on all five stars; the handler tells stars apart
        /// by the sender, not by the recognizer.
        /// </summary>
        private void OnStarTapped()
        {
            var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };

            tapGestureRecognizer.Tapped += OnTapGestureRecognizer_Tapped;

            oneStarImage.GestureRecognizers.Add(tapGestureRecognizer);
            twoStarsImage.GestureRecognizers.Add(tapGestureRecognizer);
            threeStarsImage.GestureRecognizers.Add(tapGestureRecognizer);
            fourStarsImage.GestureRecognizers.Add(tapGestureRecognizer);
            fiveStarsImage.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Runs on every tap, so tapping again changes the rating: the layout changes below are
        /// simply reapplied, and the selected method redraws all five stars.
        /// </summary>
        private void OnTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var tappedStar = sender as CachedImage;
            StarInputResult = tappedStar.ClassId;
            voteButton.IsEnabled = true;
            labelBody.IsVisible = false;
            // Enlarges the header from the small prompt size to a large caption; its text is set
            // by the selection method chosen below.
            labelHeader.FontSize = 42;
            labelHeader.Margin = new Thickness(0,20, 0, 0);
            labelHeader.HorizontalOptions = LayoutOptions.Center;

            // For example, tapping the third star gives ClassId "3", sets StarInputResult to "3"
            // and calls ThreeStarsSelected, which fills stars one to three and empties four and
            // five.
            switch (tappedStar.ClassId)
            {
                case "1":
                    OneStarSelected();
                    break;
                case "2":
                    TwoStarsSelected();
                    break;
                case "3":
                    ThreeStarsSelected();
                    break;
                case "4":
                    FourStarsSelected();
                    break;
                case "5":
                    FiveStarsSelected();
                    break;
                // Any other ClassId leaves the header text and stars unchanged; the recognizer is
                // attached only to the five star images.
                default:
                    break;
            }

        }

        /// <summary>
        /// Each selection method sets the caption and its styling and then assigns all five star
        /// sources, filled up to its count and empty beyond it. Because of this, moving from a
        /// higher rating to a lower one clears the extra stars.
        /// </summary>
        private void OneStarSelected()
        {
            labelHeader.Text = OneStarTextReview;
            labelHeader.TextColor = Xamarin.Forms.Color.FromHex("#004E90");
            labelHeader.FontAttributes = FontAttributes.Bold;
            oneStarImage.Source = _starFilledImageSource;
            twoStarsImage.Source = _starEmptyImageSource;
            threeStarsImage.Source = _starEmptyImageSource;
            fourStarsImage.Source = _starEmptyImageSource;
            fiveStarsImage.Source = _starEmptyImageSource;
        }

        /// <summary>
        /// Two filled, three empty.
        /// </summary>
        private void TwoStarsSelected()
        {
            labelHeader.Text = TwoStarsTextReview;
            labelHeader.TextColor = Xamarin.Forms.Color.FromHex("#004E90");
            labelHeader.FontAttributes = FontAttributes.Bold;
            oneStarImage.Source = _starFilledImageSource;
            twoStarsImage.Source = _starFilledImageSource;
            threeStarsImage.Source = _starEmptyImageSource;
            fourStarsImage.Source = _starEmptyImageSource;
            fiveStarsImage.Source = _starEmptyImageSource;
        }

        /// <summary>
        /// Three filled, two empty.
        /// </summary>
        private void ThreeStarsSelected()
        {
            labelHeader.Text = ThreeStarsTextReview;
            labelHeader.TextColor = Xamarin.Forms.Color.FromHex("#004E90");
            labelHeader.FontAttributes = FontAttributes.Bold;
            oneStarImage.Source = _starFilledImageSource;
            twoStarsImage.Source = _starFilledImageSource;
            threeStarsImage.Source = _starFilledImageSource;
            fourStarsImage.Source = _starEmptyImageSource;
            fiveStarsImage.Source = _starEmptyImageSource;
        }

        /// <summary>
        /// Four filled, one empty.
        /// </summary>
        private void FourStarsSelected()
        {
            labelHeader.Text = FourStarsTextReview;
            labelHeader.TextColor = Xamarin.Forms.Color.FromHex("#004E90");
            labelHeader.FontAttributes = FontAttributes.Bold;
            oneStarImage.Source = _starFilledImageSource;
            twoStarsImage.Source = _starFilledImageSource;
            threeStarsImage.Source = _starFilledImageSource;
            fourStarsImage.Source = _starFilledImageSource;
            fiveStarsImage.Source = _starEmptyImageSource;
        }

        /// <summary>
        /// All five stars filled, the highest rating.
        /// </summary>
        private void FiveStarsSelected()
        {
            labelHeader.Text = FiveStarsTextReview;
            labelHeader.TextColor = Xamarin.Forms.Color.FromHex("#004E90");
            labelHeader.FontAttributes = FontAttributes.Bold;
            oneStarImage.Source = _starFilledImageSource;
            twoStarsImage.Source = _starFilledImageSource;
            threeStarsImage.Source = _starFilledImageSource;
            fourStarsImage.Source = _starFilledImageSource;
            fiveStarsImage.Source = _starFilledImageSource;
        }
    }
}
