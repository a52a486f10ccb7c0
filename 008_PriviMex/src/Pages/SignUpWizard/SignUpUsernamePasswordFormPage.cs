/*
 * Builds the username-and-password step of the sign-up wizard as a ContentView bound to an
 * ISignUpViewModel. Both entries write into view-model properties through their Text bindings. The
 * button tap and the password field's return key both call GoAhead, which runs CheckLoginCommand.
 * The orientation passed in hides the header image and shrinks the top margin in landscape.
 */
using Xamarin.Forms;

using PriviMex.Views;
using PriviMex.Services;
using PriviMex.ViewModels.Interface;
using PriviMex.Droid.Effects;

using FFImageLoading.Forms;

namespace PriviMex.Pages.SignUpWizard
{
    public class SignUpUsernamePasswordFormPage : ContentView
    {
        const string infoText = "Scegli un username e una password sicura";
        const string passwordEntryPlaceholder = "Password";

        /// <summary>
        /// Null when BindingContext is not an ISignUpViewModel, in which case GoAhead throws.
        /// </summary>
        ISignUpViewModel ViewModel
        {
            get { return BindingContext as ISignUpViewModel; }
        }

        public SignUpUsernamePasswordFormPage(ISignUpViewModel viewModel, EOrientationValue orientation)
        {
            BindingContext = viewModel;

            // Visible only in portrait; when hidden it takes no layout space, which leaves more
            // room for the form in landscape.
            var cachedImage = new CachedImage()
            {
                Source = MediaService.ResolveOSImagePath("ic_account_wizard.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = 96f,
                IsVisible = orientation == EOrientationValue.Portrait
            };

            var infoLabel = new Label()
            {
                Text = infoText,
                TextColor = Color.FromHex("#004E90"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            var usernameEntry = new SEntry("#004E90", "#004E90")
            {
                Placeholder = "Username",
                AutomationId = "UsernameEntry"
            };
            // The path is resolved against the view model, and Entry.Text binds two-way by
            // default, so typing updates Username.
            usernameEntry.SetBinding(Entry.TextProperty, "Username");

            var passwordEntry = new SEntry("#004E90", "#004E90")
            {
                Placeholder = passwordEntryPlaceholder,
                IsPassword = true,
                AutomationId = "PasswordEntry"
            };
            // The binding path is the placeholder constant, so it targets a property named
            // Password; editing the constant changes both the hint and the bound property.
            passwordEntry.SetBinding(Entry.TextProperty, passwordEntryPlaceholder);
            passwordEntry.Effects.Add(new TogglePasswordEffect());

            var submitButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = "Avanti",
                AutomationId = "SubmitButton"
            };

            // The button tap and the password field's Completed event both go through GoAhead, so
            // the submit logic lives in one place.
            submitButton.Clicked += (s, e) => GoAhead();

            // Return on the username field moves focus to the password field instead of
            // submitting.
            usernameEntry.Completed += (s, e) => passwordEntry.Focus();
            passwordEntry.Completed += (s, e) => GoAhead();

            // The top margin is 20 in portrait and 5 in landscape, where the image is hidden.
            Content = new StackLayout()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 10,
                Margin = (orientation == EOrientationValue.Portrait) ? new Thickness(0, 20, 0, 0) : new Thickness(0, 5, 0, 0),
                Children =
                {
                    cachedImage,
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            infoLabel,
                            new StackLayout()
                            {
                                Spacing = 0,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children =
                                {
                                    usernameEntry,
                                    passwordEntry
                                }
                            },
                            submitButton
                        }
                    }
                },
                AutomationId = "SignUpUsernamePasswordFormPageContent"
            };
        }

        /// <summary>
        /// Calls Execute directly with a null parameter, without checking CanExecute.
        /// </summary>
        void GoAhead()
        {
            ViewModel.CheckLoginCommand.Execute(null);
        }
    }
}
