/*
 * Hosts a three-step account upgrade flow (username and password, mail, code) in a carousel with
 * swiping disabled, so the user only moves forward when the view model reports a completed step.
 * BindingContext is the ISignUpViewModel passed in, and every step page receives that same
 * instance. The carousel is created in OrientationChanged, not in the constructor, and each
 * orientation change rebuilds it with the current position carried over. Two MessagingCenter
 * messages from UpgradeAccountViewModel each advance the carousel by one slide; they are
 * subscribed in OnAppearing and removed in OnDisappearing.
 */
using System;
using PriviMex.ViewModels.Interface;
using Xamarin.Forms;
using PriviMex.Views.CarouselView;
using PriviMex.Pages.SignUpWizard;

namespace PriviMex.Pages
{
    public class UpgradeAccountPage : BasePage
    {
        private CarouselViewControl _carouselView;

        #region Properties

        ISignUpViewModel ViewModel => BindingContext as ISignUpViewModel;

        #endregion

        public UpgradeAccountPage(ISignUpViewModel viewModel) : base()
        {

            BindingContext = viewModel;

            // The page title and busy indicator follow the view model's Title and IsBusy
            // properties.
            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");

            BackgroundColor = Xamarin.Forms.Color.FromHex("#FFFFFF");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<PriviMex.ViewModels.UpgradeAccountViewModel>(this, "SignUpAccountCompleted", sender =>
            {
                // The handler may run off the UI thread, so the carousel is moved on the main
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _carouselView.Position++;
                });
            });

            MessagingCenter.Subscribe<PriviMex.ViewModels.UpgradeAccountViewModel>(this, "SignUpUsernameValidationCompleted", sender =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _carouselView.Position++;
                });
            });
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            // The position defaults to the first slide when no carousel exists yet, as on the
            // first orientation report.
            var position = 0;

            if(_carouselView != null)
            {
                position = _carouselView.Position;
            }

            _carouselView = null;

            // A new carousel is needed because each step page fixes its layout for the orientation
            // when it is built. Keeping the previous Position means that turning the device on
            // step 2 reopens step 2 in the new layout.
            _carouselView = new CarouselViewControl
            {
                ItemsSource = new System.Collections.Generic.List<DataTemplate>
                {
                    new DataTemplate(() => new SignUpUsernamePasswordFormPage(ViewModel, newOrientation)),
                    new DataTemplate(() => new SignUpMailFormPage(ViewModel, newOrientation)),
                    new DataTemplate(() => new SignUpCodeFormPage(ViewModel, newOrientation))
                },
                Position = position,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                Orientation = CarouselViewOrientation.Horizontal,
                ShowIndicators = true,
                IsSwipeEnabled = false
            };

            Content = _carouselView;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Removing both subscriptions stops a hidden page from moving its carousel. It also
            // prevents duplicate handlers when OnAppearing subscribes again.
            MessagingCenter.Unsubscribe<PriviMex.ViewModels.UpgradeAccountViewModel>(this, "SignUpAccountCompleted");
            MessagingCenter.Unsubscribe<PriviMex.ViewModels.UpgradeAccountViewModel>(this, "SignUpUsernameValidationCompleted");
        }
    }
}
