/*
 * Shows a scaling popup with a badge image and two equal-width tap areas beneath it, one to share
 * the badge and one to continue. A BadgePopupViewModel built from the badge drives both: the image
 * binds to its BadgeImagePath, and the tap areas run its ShareBadgeCommand and
 * RemoveBadgePopupCommand. The whole layout is built in code inside a rounded CardView. Pressing
 * back clears the view model's IsBusy flag before the default back handling runs.
 */
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using PriviMex.Model.Entities.Badge;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages.Popup
{
    public class BadgePopup : PopupPage
    {
        /// <summary>
        /// Casts BindingContext, so it is null until the constructor assigns the view model.
        /// </summary>
        BadgePopupViewModel ViewModel => BindingContext as BadgePopupViewModel;

        public BadgePopup(Badge badge)
        {
            // Has to come before the gesture recognizers are built, because they read their
            // commands from ViewModel at construction time and would get null otherwise.
            BindingContext = new BadgePopupViewModel(badge);

            HasSystemPadding = true;
            // Scales in from 1.2 over 400 ms and out to 0.8 over 300 ms, both centered, with the
            // background animated as well.
            Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                ScaleIn = 1.2,
                ScaleOut = 0.8,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinIn,
                EasingOut = Easing.SinOut,
                HasBackgroundAnimation = true
            };

            CachedImage badgeImage = new CachedImage
            {
                HeightRequest = 192,
                Aspect = Aspect.AspectFit,                
            };

            // Binds by property name against the BindingContext set above, so the image follows
            // changes to BadgeImagePath.
            badgeImage.SetBinding(CachedImage.SourceProperty, "BadgeImagePath");

            // Two 0.5-star columns split the width evenly between the share and continue areas,
            // and ColumnSpacing 0 makes them touch.
            Grid buttonsGrid = new Grid()
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                }
            };

            var shareButton = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("#4267B2"),
                Children ={
                    new StackLayout()
                    {
                        // This empty layout and the EndAndExpand one at the end take up the free
                        // space on either side, which centers the icon and label horizontally
                        // inside the tap area.
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    },
                    new CachedImage()
                    {
                        HeightRequest = 48,
                        Aspect = Aspect.AspectFit,
                        Source = Services.MediaService.ResolveOSImagePath("ic_facebook.png")
                    },
                    new Label
                    {
                        Text = "CONDIVIDI",
                        TextColor = Color.FromHex("#FFFFFF"),
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.EndAndExpand
                    }
                },
                GestureRecognizers = {
                    new TapGestureRecognizer()
                    {
                        // The badge passed to the constructor is handed to the command as its
                        // parameter.
                        Command = ViewModel.ShareBadgeCommand,
                        CommandParameter = badge
                    }
                }
            };

            buttonsGrid.Children.Add(shareButton, 0, 0);

            var continueButton = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("#8F8F8F"),
                Children ={
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    },
                    new Label
                    {
                        Text = "CONTINUA",
                        TextColor = Color.FromHex("#FFFFFF"),
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.EndAndExpand
                    }
                },
                GestureRecognizers = {
                    new TapGestureRecognizer()
                    {
                        // No parameter is passed here, unlike the share command.
                        Command = ViewModel.RemoveBadgePopupCommand
                    }
                }
            };

            buttonsGrid.Children.Add(continueButton, 1, 0);

            // HorizontalOptions and VerticalOptions set to Center keep the card at its content
            // size in the middle of the popup, with a 20-unit margin around it.
            var cardView = new CardView
            {
                Margin = new Thickness(20, 20),
                Padding = new Thickness(0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 15,
                Content = new StackLayout
                {

                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Spacing = 15,
                    Children = {
                        badgeImage,
                        buttonsGrid
                    },
                }
            };

            Content = cardView;
        }

        protected override bool OnBackButtonPressed()
        {
            // Clears the flag first so it is reset even when back closes the popup through the
            // base handling.
            ViewModel.IsBusy = false;
            return base.OnBackButtonPressed();
        }
    }
}
