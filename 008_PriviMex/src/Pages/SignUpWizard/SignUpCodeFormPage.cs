/*
 * Builds the wizard step where the user types or scans a registration code and submits it, against
 * any ISignUpViewModel. The entry's text is bound to the view model's RegistrationCode. Both the
 * Fine button and pressing return in the entry run RegisterCodeCommand. A barcode icon beside the
 * entry runs OpenScanPageCommand when tapped. In portrait an icon is shown and the top margin is
 * larger.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels.Interface;
using PriviMex.Views;
using PriviMex.Views.Behaviors;
using Xamarin.Forms;

namespace PriviMex.Pages.SignUpWizard
{
    public class SignUpCodeFormPage : ContentView
    {
        /// <summary>
        /// The cast runs on each access, so the click and Completed handlers see the current
        /// BindingContext, or null if it is not an ISignUpViewModel.
        /// </summary>
        private ISignUpViewModel ViewModel => BindingContext as ISignUpViewModel;

        const string infoText = "Registra il codice QuizApp che ti ha dato l'autoscuola";
        const string registrationCodeEntryPlaceholder = "Codice";
        const string submitButtonText = "Fine";
        public SignUpCodeFormPage(ISignUpViewModel viewModel,EOrientationValue orientation)
        {
            // This must come first: the tap recognizer below reads ViewModel.OpenScanPageCommand
            // during construction, and ViewModel would be null before this assignment.
            BindingContext = viewModel;

            CachedImage image = new CachedImage() {Source = MediaService.ResolveOSImagePath("ic_unlock_wizard_white.png"), Aspect = Aspect.AspectFit };
            image.HeightRequest = 96;
            image.IsVisible = orientation == EOrientationValue.Portrait;

            var label = new Label() { Text = infoText, TextColor = Color.FromHex("#004E90"), HorizontalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };

            // AutomationId values on the button, the entry and the content root give UI tests
            // stable handles.
            var submitButton = new SFormButton("#004E90", "#FFFFFF") { Text = submitButtonText, AutomationId = "SubmitButton" };
            submitButton.Clicked += (s, e) => {
                ViewModel.RegisterCodeCommand.Execute(null);
            };
          
            // The pattern is five, four and four placeholders joined by dashes, and it is attached
            // to the code entry.
            var maskedBehavior = new MaskedBehavior { Mask = "XXXXX-XXXX-XXXX" };

            var registrationCodeEntry = new SEntry("#004E90", "#004E90") { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, Placeholder = registrationCodeEntryPlaceholder, AutomationId = "RegistrationCodeEntry" };
            registrationCodeEntry.Behaviors.Add(maskedBehavior);
            // Entry.Text binds two-way by default, so typed text is pushed to RegistrationCode and
            // changes made there appear in the entry; the path resolves once the entry inherits
            // the page's BindingContext.
            registrationCodeEntry.SetBinding(Entry.TextProperty, "RegistrationCode");
            // Pressing return submits, exactly as tapping the button does.
            registrationCodeEntry.Completed += (s, e) => {
                ViewModel.RegisterCodeCommand.Execute(null);
            };

            CachedImage qrCodeImage = new CachedImage() { HeightRequest = 36, VerticalOptions = LayoutOptions.Center, Source = MediaService.ResolveOSImagePath("ic_barcode_scanner.png"), Aspect = Aspect.AspectFit };
            // The command object is fetched once here, so if BindingContext is replaced later the
            // tap still goes to the old view model's command.
            qrCodeImage.GestureRecognizers.Add(new TapGestureRecognizer() { Command = ViewModel.OpenScanPageCommand });

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = orientation == EOrientationValue.Portrait ? new Thickness(0, 20, 0, 0): new Thickness(0, 5, 0, 0),
                Padding = new Thickness(10),
                Children =
                {
                    image,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            label,
                            new StackLayout
                            {
                                Spacing = 0,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        // The horizontal row lets the entry expand into whatever
                                        // width the scan icon leaves.
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            registrationCodeEntry,
                                            qrCodeImage
                                        }
                                    }
                                },
                            },
                            submitButton
                        }
                    }
                },
                AutomationId = "SignUpCodeFormPageContent"

            };
        }

        /// <summary>
        /// Runs the same submit action as the Completed and Clicked lambdas in the constructor.
        /// </summary>
        private void RegistrationCodeEntry_Completed(object sender, System.EventArgs e)
        {
            ViewModel.RegisterCodeCommand.Execute(null);
        }

        /// <summary>
        /// Also runs RegisterCodeCommand, identical to the method above.
        /// </summary>
        private void EntryCode_Complited(object sender, System.EventArgs e)
        {
            ViewModel.RegisterCodeCommand.Execute(null);
        }
    }
}
