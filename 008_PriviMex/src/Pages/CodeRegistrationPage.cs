/*
 * Shows a form for registering a code when the account has none linked. A masked entry feeds the
 * view model's RegistrationCode. Both the submit button and the entry's Completed event run
 * RegisterCodeCommand, and a second button runs StartWithoutCodeCommand. The form sits in a scroll
 * view, and orientation changes hide the top image and tighten the top margin outside portrait.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;
using PriviMex.Views.Behaviors;

namespace PriviMex.Pages
{
    public class CodeRegistrationPage : BasePage
    {
        /// <summary>
        /// User-facing Italian texts for the label, the entry placeholder and the two buttons.
        /// </summary>
        private const string NoCodeMessage = "Il tuo account non ha codici collegati, registrane uno prima di continuare.";
        private const string CodeRegistrationEntryPlaceholder = "Codice";
        private const string SubmitButtomTitle = "Registra codice";
        private const string PatenteOnlineButtonTitle = "Continua senza codice";

        /// <summary>
        /// Kept as fields so that OrientationChanged can change their visibility and margin after
        /// construction.
        /// </summary>
        private CachedImage _flowerImage;
        private StackLayout _layout;

        private CodeRegistrationViewModel ViewModel => BindingContext as CodeRegistrationViewModel;

        public CodeRegistrationPage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // Assigned before the bindings below so that their property names resolve against this
            // view model.
            BindingContext = new CodeRegistrationViewModel(Navigation);
            BackgroundColor = Color.FromHex("#FFFFFF");

            this.SetBinding(TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));

            _flowerImage = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath("ic_unlock_wizard.png"),
                HeightRequest = 96,
                Aspect = Aspect.AspectFit
            };

            var entry = new SEntry("#004E90",
                "#004E90")
            {
                Placeholder = CodeRegistrationEntryPlaceholder
            };

            // The mask has three groups of five, four and four positions joined by dashes, fifteen
            // characters in all.
            var maskedBehavior = new MaskedBehavior
            {
                Mask = "XXXXX-XXXX-XXXX"
            };
            entry.Behaviors.Add(maskedBehavior);

            // The text as shaped by the mask behavior is what reaches RegistrationCode and later
            // RegisterCodeCommand.
            entry.SetBinding(Entry.TextProperty, nameof(ViewModel.RegistrationCode));

            var submitButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = SubmitButtomTitle
            };
            submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.RegisterCodeCommand));

            var patenteOnlineButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = PatenteOnlineButtonTitle
            };
            patenteOnlineButton.SetBinding(Button.CommandProperty, nameof(ViewModel.StartWithoutCodeCommand));

            var lblNoCode = new Label
            {
                Text = NoCodeMessage,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                TextColor = Color.FromHex("#004E90")
            };

            // Pressing return on the keyboard submits the code exactly as the submit button does.
            entry.Completed += (s, e) =>
            {
                ViewModel.RegisterCodeCommand.Execute(null);
            };

            _layout = new StackLayout
            {
                Padding = new Thickness(10),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 20, 0, 0),
                Children =
                {
                    _flowerImage,                    
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        Children =
                        {
                            lblNoCode,
                            new StackLayout
                            {
                                Spacing = 0,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children = { entry }
                            },
                            submitButton,
                            patenteOnlineButton
                        },
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };

            // Lets the form scroll when the screen is too short to show it whole, as in landscape;
            // the scroll bar itself is never shown.
            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = _layout
            };

            Content = scrollView;
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            // Both fields are set in the constructor, and these checks skip the update if the
            // method runs before they are.
            if (_flowerImage != null)
            {
                _flowerImage.IsVisible = newOrientation == EOrientationValue.Portrait;
            }

            if (_layout != null)
            {
                // Portrait restores the 20-unit top margin used at construction; any other
                // orientation uses 5, and the hidden image saves further height.
                _layout.Margin = newOrientation == EOrientationValue.Portrait ?
                    new Thickness(0, 20, 0, 0) :
                    new Thickness(0, 5, 0, 0);
            }
        }
    }
}
