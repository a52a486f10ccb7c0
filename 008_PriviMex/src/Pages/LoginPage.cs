/*
 * Builds the sign-in screen in code and connects every control to a LoginViewModel through
 * bindings. The two entries feed the view model's Username and Password. The buttons and the
 * rescue label invoke its login, sign-up, password-rescue and demo commands. Keyboard completion
 * links the entries: Enter on the username moves to the password, and Enter on the password runs
 * the login command. The form sits in a vertical ScrollView, and the OrientationChanged override
 * uses the fields set in the constructor to hide the flower image and shrink the top margin in
 * landscape.
 */
using FFImageLoading.Forms;
using PriviMex.Droid.Effects;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class LoginPage : BasePage
    {
        private const string passwordPlaceholder = "Password";
        private const string submitButtonText = "Accedi";
        private const string otherwiseText = "Oppure";
        private const string signUpButtonText = "Registrati";
        private const string passwordRescueText = "Password dimenticata? Premi qui.";
        private const string demoText = "Modalità Trovami e Provami";
        private const string infoTextPortrait = "Accedi con Username e Password\ndel tuo account PatenteOnline";
        private const string infoTextLandscape = "Accedi con Username e Password del tuo account PatenteOnline";

        private CachedImage flowerImage;
        private StackLayout layout;

        /// <summary>
        /// Yields null if BindingContext is ever replaced by something other than a LoginViewModel,
        /// and the password Completed handler below dereferences it with no check.
        /// </summary>
        private LoginViewModel ViewModel => BindingContext as LoginViewModel;

        public LoginPage()
        {
            // Empties the back-button text that a NavigationPage shows for returning to this page.
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The view model receives this page's Navigation so its commands can push further
            // pages. The nameof calls below only produce property names and never evaluate
            // ViewModel.
            BindingContext = new LoginViewModel(Navigation);
            this.SetBinding(TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(IsBusyProperty, nameof(ViewModel.IsBusy));

            BackgroundColor = Color.FromHex("#FFFFFF");

            flowerImage = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath("fiore.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = 96,
                Margin = new Thickness(0, 0, 0, 10),
            };

            var usernameEntry = new SEntry("#004E90", "#004E90")
            {
                Placeholder = "Username",
                AutomationId = "UsernameEntry"
            };
            // Entry.Text binds two-way by default, so typing updates the view model's Username.
            usernameEntry.SetBinding(Entry.TextProperty, "Username");

            var passwordEntry = new SEntry("#004E90", "#004E90")
            {
                Placeholder = passwordPlaceholder,
                IsPassword = true,
                AutomationId = "PasswordEntry"
            };
            // The binding path is the passwordPlaceholder constant, which resolves to the view
            // model's Password property, so changing the placeholder text would also change the
            // bound property.
            passwordEntry.SetBinding(Entry.TextProperty, passwordPlaceholder);
            passwordEntry.Effects.Add(new TogglePasswordEffect());

            var submitButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = submitButtonText,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "SubmitButton"
            };
            // This is the same LoginCommand that Enter on the password entry executes.
            submitButton.SetBinding(Button.CommandProperty, "LoginCommand");

            // Uses the submit button's two colours swapped, so the two buttons placed side by side
            // contrast with each other.
            var singUpButton = new SFormButton("#FFFFFF", "#004E90")
            {
                Text = signUpButtonText,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "SignUpButton"
            };
            singUpButton.SetBinding(Button.CommandProperty, "SignUpCommand");

            var passwordRescueLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#004E90"),
                Text = passwordRescueText,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 8),
                AutomationId = "PasswordRescueLabel",
            };

            // A Label has no Command, so this tap recognizer, bound to PasswordRescueCommand
            // through the inherited BindingContext, makes the text behave like a link.
            var rescueGestureRecognizer = new TapGestureRecognizer();
            rescueGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "PasswordRescueCommand");
            passwordRescueLabel.GestureRecognizers.Add(rescueGestureRecognizer);

            var otherwiseDemoLabel = new Label
            {
                TextColor = Color.FromHex("#004E90"),
                Text = "Non hai un codice Quiz App? Entra qui:",
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = "OtherwiseLabel",
            };

            var demoButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = demoText,
                AutomationId = "DemoButton"
            };
            demoButton.SetBinding(Button.CommandProperty, "DemoCommand");

            // Enter on the username hands focus to the password entry. Enter on the password runs
            // LoginCommand directly, without going through the submit button.
            usernameEntry.Completed += (s, e) => { passwordEntry.Focus(); };
            passwordEntry.Completed += (s, e) => { ViewModel.LoginCommand.Execute(null); };

            // The outer stack holds the flower image, a centred form group (credentials, the two
            // buttons in a row, the rescue link) and the demo section. Its top margin of 20 is the
            // portrait value that OrientationChanged restores.
            layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10),
                Margin = new Thickness(0, 20, 0, 0),
                Children =
                {
                    flowerImage,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Spacing = 0,
                                Children =
                                {
                                    usernameEntry,
                                    passwordEntry
                                }
                            },
                            new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.Fill,
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    submitButton,
                                    singUpButton,
                                }
                            },
                            passwordRescueLabel,
                        }
                    },
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(0, 10, 0, 0),
                        Children =
                        {
                            otherwiseDemoLabel,
                            demoButton,
                        }
                    },
                },
                AutomationId = "LoginPageContent"
            };

            // The ScrollView lets the whole form scroll when it is taller than the available
            // height, and its scrollbar is hidden.
            Content = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = layout
            };
        }

        /// <summary>
        /// Portrait shows the flower image with a top margin of 20. Any other orientation hides the
        /// image and uses a margin of 5.
        /// </summary>
        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            // The null checks skip the update if this runs before the constructor has created the
            // views.
            if (flowerImage != null)
            {
                flowerImage.IsVisible = newOrientation == EOrientationValue.Portrait;
            }

            if (layout != null)
            {
                layout.Margin = newOrientation == EOrientationValue.Portrait
                    ? new Thickness(0, 20, 0, 0)
                    : new Thickness(0, 5, 0, 0);
            }
        }
    }
}
