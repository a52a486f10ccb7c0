/*
 * Hosts a three-step sign-up wizard in a carousel with swiping turned off, so steps advance only
 * when the view model sends "SignUpAccountCompleted" or "SignUpUsernameValidationCompleted". Each
 * such message moves the carousel one position forward on the main thread. The carousel is not
 * built in the constructor but in OrientationChanged, and is rebuilt on every orientation change
 * with pages made for the new orientation, keeping the current step. The messaging subscriptions
 * last from OnAppearing to OnDisappearing.
 */
using System.Collections.Generic;
using PriviMex.Pages.SignUpWizard;
using PriviMex.ViewModels;
using PriviMex.ViewModels.Interface;
using PriviMex.Views.CarouselView;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class SignUpPage : BasePage
    {
        ISignUpViewModel ViewModel => BindingContext as ISignUpViewModel;
        private CarouselViewControl _carouselView;

        public SignUpPage(ISignUpViewModel viewModel)
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The caller supplies the view model, and all three wizard pages below share it.
            BindingContext = viewModel;

            this.SetBinding(Page.TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(Page.IsBusyProperty, nameof(ViewModel.IsBusy));

            BackgroundColor = Color.FromHex("#FFFFFF");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<SignUpViewModel>(this, "SignUpAccountCompleted", (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Uses the carousel built in OrientationChanged, which must have run before a
                    // message arrives; positions go 0, 1, 2 for username and password, mail, and
                    // code.
                    _carouselView.Position++;
                });
            });

            MessagingCenter.Subscribe<SignUpViewModel>(this, "SignUpUsernameValidationCompleted", (sender) =>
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

            // Keeps the step across a rebuild: a user on the mail step (position 1) who rotates
            // the device gets a new carousel starting at 1; the first call starts at 0.
            int CurrentPosition = 0;
            if (_carouselView != null)
                CurrentPosition = _carouselView.Position;

            _carouselView = null;
            // Each template creates its page with the shared view model and the new orientation.
            _carouselView = new CarouselViewControl()
            {
                ItemsSource = new List<DataTemplate>() {
                //Carousel page 1
                new DataTemplate(() =>
                {
                    return new SignUpUsernamePasswordFormPage(ViewModel, newOrientation);
                }),
                //Carousel page 2
                new DataTemplate(() =>
                {
                    return new SignUpMailFormPage(ViewModel, newOrientation);
                }),
                 //Carousel page 3
                new DataTemplate(() =>
                {
                    return new SignUpCodeFormPage(ViewModel, newOrientation);
                }),


            },
                Position = CurrentPosition,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = Views.CarouselView.CarouselViewOrientation.Horizontal,
                ShowIndicators = true,
                IsSwipeEnabled = false
            };

            Content = _carouselView;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Both unsubscribes match the subscriptions made in OnAppearing, so messages stop
            // moving the carousel once the page is hidden.
            MessagingCenter.Unsubscribe<SignUpViewModel>(this, "SignUpAccountCompleted");
            MessagingCenter.Unsubscribe<SignUpViewModel>(this, "SignUpUsernameValidationCompleted");
        }
    }
}
