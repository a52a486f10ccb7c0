/*
 * Builds the wizard step that collects an email address twice and moves on. Each entry is bound to
 * a view model property. Pressing return in the first entry moves focus to the second, and
 * pressing return in the second or tapping Avanti calls GoAhead, which runs SignUpCommand. A bold
 * link at the bottom runs AlreadySignUpCommand, but only when the view model is the concrete
 * SignUpViewModel; for any other ISignUpViewModel the link is hidden.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.ViewModels.Interface;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages.SignUpWizard
{
    public class SignUpMailFormPage : ContentView
    {
        /// <summary>
        /// The cast runs on each access; it is null if BindingContext is not an ISignUpViewModel.
        /// </summary>
        private ISignUpViewModel ViewModel => BindingContext as ISignUpViewModel;

        const string infoText = "Inserisci la tua mail";
        const string alreadySignUpText = "Già registrato? Premi qui";

        const string emailEntryPlaceholder = "Email";
        const string repeatEmailEntryPlaceholder = "Ripeti email";
        public SignUpMailFormPage(ISignUpViewModel viewModel,EOrientationValue orientation)
        {
            BindingContext = viewModel;

            var image = new CachedImage() { Source = MediaService.ResolveOSImagePath("ic_mail_wizard.png"), Aspect = Aspect.AspectFit };
            image.HeightRequest = 96;
            image.IsVisible = orientation == EOrientationValue.Portrait;

            var label = new Label() { Text = infoText, TextColor = Color.FromHex("#004E90"), HorizontalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
            var alreadySignUpLabel = new Label() { FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#004E90"), Text = alreadySignUpText, HorizontalTextAlignment = TextAlignment.Center, AutomationId = "AlreadySignUpLabel" };
            var emailEntry = new SEntry("#004E90", "#004E90") { Placeholder = emailEntryPlaceholder, Keyboard = Keyboard.Email, AutomationId = "EmailEntry" };
            // The path argument is the placeholder constant, so this entry binds to a property
            // named "Email"; editing the placeholder text would also change the binding path.
            emailEntry.SetBinding(Entry.TextProperty, emailEntryPlaceholder);
            var repeatEmailEntry = new SEntry("#004E90", "#004E90") { Placeholder = repeatEmailEntryPlaceholder, Keyboard = Keyboard.Email, AutomationId = "RepeatEmailEntry" };
            // Both entries bind two-way by default, since that is the default mode of Entry.Text.
            repeatEmailEntry.SetBinding(Entry.TextProperty, "RepeatEmail");
            var submitButton = new SFormButton("#004E90", "#FFFFFF") { Text = "Avanti", AutomationId = "SubmitButton" };
            submitButton.Clicked += (s, a) =>
            {
                GoAhead();
            };
            // This tests the concrete class of the passed object, not the interface; it is the
            // same object as ViewModel because BindingContext was just set from it.
            if (viewModel is SignUpViewModel)
            {
                // The command is read once at construction, so later BindingContext changes do not
                // reach the link.
                var alreadySignUpTouchGesturGesture = new TapGestureRecognizer() {
                    Command = ViewModel.AlreadySignUpCommand
                };
                alreadySignUpLabel.GestureRecognizers.Add(alreadySignUpTouchGesturGesture);
            }
            else
            {
                // A hidden label also takes no layout space, which leaves the bottom stack empty.
                alreadySignUpLabel.IsVisible = false;
            }
            // Return in the first field only moves focus and never submits.
            emailEntry.Completed += (s,e) => {
                repeatEmailEntry.Focus();
            };
            // Return in the second field submits, as the button does.
            repeatEmailEntry.Completed += (s, e) => {
                GoAhead();
            };

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = orientation == EOrientationValue.Portrait ? new Thickness(0, 20, 0, 0) : new Thickness(0, 5, 0, 0),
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
                                    emailEntry,
                                    repeatEmailEntry
                                },
                            },
                            submitButton
                        }
                    },
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.End,
                        Children =
                        {
                            alreadySignUpLabel
                        }
                    }
                },
                AutomationId = "SignUpMailFormPageContent"
            };
        }

        /// <summary>
        /// This is the single path for both submit triggers; it passes a null parameter to
        /// SignUpCommand.
        /// </summary>
        private void GoAhead()
        {
            ViewModel.SignUpCommand.Execute(null);
        }

        /// <summary>
        /// Runs the same action as the button's Clicked lambda.
        /// </summary>
        private void GoAhead_Clicked(object s, System.EventArgs a)
        {
            GoAhead();
        }

        /// <summary>
        /// Runs the same action as the second entry's Completed lambda.
        /// </summary>
        private void RepeatEmailEntry_Complited(object sender, System.EventArgs e)
        {
            GoAhead();
        }
    }
}
