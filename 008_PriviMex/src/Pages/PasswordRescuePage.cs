/*
 * Shows a password recovery form: an image, help text, username and email entries, a submit button
 * and a tappable sign-up link, all inside a scroll view. The entries are bound to
 * PasswordRescueViewModel. The submit button and the Completed event of either entry run
 * RescuePasswordCommand, and tapping the link runs NotAlreadySignUpCommand. When the orientation
 * changes, the image is hidden outside portrait and the top margin shrinks.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using System;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class PasswordRescuePage : BasePage
    {
        #region Constants
        const string helpText = "Inserisci l'email o l'username con cui ti sei registrato. Ti invieremo una mail con i dati richiesti.";
        const string emailEntryPlaceholder = "Email";
        const string submitButtonText = "Recupera password";
        const string notAlreadySignUpLabelText = "Non ancora registrato? Premi qui.";
        #endregion
        #region Variables
        /// <summary>
        /// Kept as fields, unlike the other controls, because OrientationChanged adjusts them after
        /// construction.
        /// </summary>
        CachedImage flowerImage;
       
        StackLayout layout;
        #endregion
        #region BindingContext
        PasswordRescueViewModel ViewModel =>
            BindingContext as PasswordRescueViewModel;
        #endregion
        #region Constructor
        public PasswordRescuePage()
        {
            NavigationPage.SetBackButtonTitle(this, String.Empty);

            // Created before the button and gesture initializers below, which read commands
            // through ViewModel and would get null otherwise.
            BindingContext = new PasswordRescueViewModel(Navigation);
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");

            BackgroundColor = Color.FromHex("#FFFFFF");

            // The height is fixed at 96 and AspectFit scales the image inside it without cropping.
            flowerImage = new CachedImage()
            {
                Source = MediaService.ResolveOSImagePath("ic_password_wizard.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = 96
            };

            var titleLabel = new Label()
            {
                Text = helpText,
                TextColor = Color.FromHex("#004E90"),
                HorizontalTextAlignment = TextAlignment.Center
            };

            var usernameEntry = new SEntry("#004E90", "#004E90")
            {
                Placeholder = "Username",
                AutomationId = "UsernameEntry"
            };

            // Two-way bound to the view model's Username.
            usernameEntry.SetBinding(Entry.TextProperty, "Username");

            var emailEntry = new SEntry("#004E90", "#004E90")
            {
                Placeholder = emailEntryPlaceholder,
                AutomationId = "EmailEntry"
            };

            // The binding path is the constant emailEntryPlaceholder, so changing that placeholder
            // text also changes which view model property the entry binds to.
            emailEntry.SetBinding(Entry.TextProperty, emailEntryPlaceholder);

            var submitButton = new SFormButton("#004E90", "#FFFFFF")
            {
                Text = submitButtonText,
                AutomationId = "SubmitButton",
                Command = ViewModel.RescuePasswordCommand
            };

            Label notAlreadySignUpLabel = new Label()
            {
                TextColor = Color.FromHex("#004E90"),
                Text = notAlreadySignUpLabelText,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "NotAlreadySignUpLabel"
            };

            // A tap gesture gives the plain Label the command behaviour a button would have.
            var notAlreadySignUpLabelTapGesture = new TapGestureRecognizer()
            {
                Command = ViewModel.NotAlreadySignUpCommand
            };

            notAlreadySignUpLabel.GestureRecognizers.Add(notAlreadySignUpLabelTapGesture);

            // Completing either entry submits at once, whether or not the other field is filled
            // in.
            usernameEntry.Completed += (s, e) =>
            {
                ViewModel.RescuePasswordCommand.Execute(null);
            };

            emailEntry.Completed += (s, e) =>
            {
                ViewModel.RescuePasswordCommand.Execute(null);
            };

            // The image sits on top, the form block centers in the expanding middle, and the
            // sign-up link is pushed to the end.
            layout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = 10,
                Margin = new Thickness(top: 20, left: 0, right: 0, bottom: 0),
                Children =
                    {
                        flowerImage,
                        new StackLayout()
                        {
                            HorizontalOptions = LayoutOptions.Fill,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Children =
                            {
                                titleLabel,
                                new StackLayout
                                {
                                    Spacing = 0,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children =
                                    {
                                        usernameEntry,
                                        emailEntry,
                                    }
                                },
                                submitButton
                            }
                        },
                        new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.End,
                            Children =
                            {
                                notAlreadySignUpLabel
                            }
                        }
                    },

                AutomationId = "PasswordRescuePageContent"
            };

            #region CONTENT
            // The ScrollView lets the form scroll when the available height is short, such as in
            // landscape; its scroll bar is never shown.
            Content = new ScrollView()
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = layout
            };
            #endregion
        }
        #endregion
        #region Events
        /// <summary>
        /// Both fields are null-checked, so if this runs before the constructor assigns them, that
        /// part is skipped.
        /// </summary>
        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            if (flowerImage != null)
            {
                // The image is visible only in portrait; any other orientation hides it.
                flowerImage.IsVisible = newOrientation == EOrientationValue.Portrait;
            }

            if (layout != null)
            {
                // The top margin is 20 in portrait, the same value the constructor sets, and 5
                // otherwise.
                layout.Margin = newOrientation == EOrientationValue.Portrait ? new Thickness(top: 20, left: 0, right: 0, bottom: 0) : new Thickness(top:5, left:0,right:0,bottom:0);
            }
        }
        #endregion
    }
}
