/*
 * Builds the first wizard slide, which asks for a username: a header image, a greeting, a
 * question, a single text entry and a forward button. The entry is bound to the view model's
 * Username, so the typed text is already on the WizardDemoViewModel when the button runs
 * CheckUsernameCommand. The page does not advance the wizard itself. WizardDemoPage moves its
 * carousel on when that view model sends its username-validation message.
 */
using System;
using Newtonsoft.Json.Serialization;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;
using PriviMex.Services;
using FFImageLoading.Forms;

namespace PriviMex.Pages
{
    public class UsernameFormPage : ContentView
    {
        #region Constants

        const string infoText = "Come ti chiami?";
        const string welcomeText = "Ciao!";

        #endregion

        #region Properties

        /// <summary>
        /// This is read from BindingContext on each use and is null when the context is not a
        /// WizardDemoViewModel.
        /// </summary>
        WizardDemoViewModel ViewModel => BindingContext as WizardDemoViewModel;

        #endregion

        public UsernameFormPage(WizardDemoViewModel viewModel, EOrientationValue orientation)
        {
            BindingContext = viewModel;

            // The image is shown only in portrait. Landscape also gets a top margin of 5 instead
            // of 20 further down.
            CachedImage imageriassunto = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath("ic_account_wizard.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = 96,
                IsVisible = orientation == EOrientationValue.Portrait
            };

            Label labelInfo = new Label
            {
                Text = infoText,
                TextColor = Color.FromHex("#004E90"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            Label labelWelcome = new Label
            {
                Text = welcomeText.ToUpper(),
                TextColor = Color.FromHex("#004E90"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center
            };

            SEntry entry = new SEntry("#004E90", "#004E90");
            entry.Placeholder = "Username";
            // Entry.Text binds two-way by default, so each edit flows back into the view model's
            // Username property.
            entry.SetBinding(Entry.TextProperty, "Username");

            // The button is never disabled here, so an empty username still reaches the command,
            // and any check is left to the command.
            SFormButton button = new SFormButton("#004E90", "#FFFFFF");
            button.Text = "Avanti";
            button.Clicked += (s,e) =>
            {
                GoAhead();
            };
      
            // The outer stack carries the optional image. The inner stack, centred with a spacing
            // of 10, holds the greeting, the question, the entry and the button.
            StackLayout parentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Margin = (orientation == EOrientationValue.Portrait) ? new Thickness(0, 20, 0, 0) : new Thickness(0, 5, 0, 0),
                Spacing = 5,
                Children =
                {
                    imageriassunto,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 10,
                        Children =
                        {
                            labelWelcome,
                            labelInfo,
                            entry,
                            button
                        }
                    }
                }
            };
 
            Content = parentLayout;
        }

        #region Event(s)

        void GoAhead()
        {
            // The command runs with a null parameter. Its outcome reaches the host page only
            // through the view model.
            ViewModel.CheckUsernameCommand.Execute(null);
        }

        #endregion
    }
}
