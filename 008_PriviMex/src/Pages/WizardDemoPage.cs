/*
 * Runs a four-step demo wizard (username, privacy consent, geolocation, download) inside a
 * carousel with swiping disabled. The page creates one WizardDemoViewModel from the given settings
 * service and kid value and hands that instance to every step, so all steps share its state, such
 * as the username. The carousel is built in OrientationChanged and rebuilt there on each turn of
 * the device, keeping the current position. Each DemoUsernameValidationCompleted message advances
 * it by one slide, and reaching the last slide starts the download.
 */
using System;
using Xamarin.Forms;
using PriviMex.ViewModels;
using PriviMex.ViewModels.Interface;
using PriviMex.SettingsService;
using PriviMex.Views.CarouselView;
using System.Collections.Generic;
using PriviMex.Views;
using PriviMex.Services;
using PriviMex.Dependencies;
using FFImageLoading.Forms;

namespace PriviMex.Pages
{
    public class WizardDemoPage : BasePage
    {
        #region Fields

        CarouselViewControl _carouselView;

        #endregion

        #region Properties

        WizardDemoViewModel ViewModel => BindingContext as WizardDemoViewModel;

        #endregion

        public WizardDemoPage(ILocalSettingsService settingsService, EKid kid) : base()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The view model is created here rather than passed in, and every slide receives this
            // same instance through ViewModel.
            BindingContext = new WizardDemoViewModel(Navigation, settingsService, kid);

            this.SetBinding(TitleProperty, "Title");
            this.SetBinding(IsBusyProperty, "IsBusy");
        }

        protected override void OrientationChanged(EOrientationValue newOrientation)
        {
            base.OrientationChanged(newOrientation);

            var position = 0;

            // The position is zero on the first call, when no carousel has been built yet.
            if (_carouselView != null)
            {
                position = _carouselView.Position;
            }

            _carouselView = null;

            // The carousel is rebuilt because each slide fixes its image visibility and margins
            // for the orientation when it is created. Position restores the slide the user was on.
            _carouselView = new CarouselViewControl
            {
                ItemsSource = new List<DataTemplate>
                {
                    new DataTemplate(() => new UsernameFormPage(ViewModel, newOrientation)),
                    new DataTemplate(() => new PrivacyFormPage(ViewModel, newOrientation)),
                    new DataTemplate(() => new GeolocationFormPage(ViewModel, newOrientation)),
                    new DataTemplate(() => new DownloadFormPage(ViewModel, newOrientation))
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

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<WizardDemoViewModel>(this, "DemoUsernameValidationCompleted", sender =>
            {
                // The handler may run off the UI thread, so the position change is made on the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _carouselView.Position++;

                    // With four templates the last index is 3. Moving from 2 (geolocation) to 3
                    // (download) runs DownloadCommand once, on arrival at that slide.
                    if(_carouselView.Position == _carouselView.ItemsSource.GetCount() - 1)
                    {
                        ViewModel.DownloadCommand.Execute(null);
                    }
                });
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Unsubscribing keeps a hidden page from advancing. It also stops a second OnAppearing
            // from adding a duplicate handler, which would move two slides per message.
            MessagingCenter.Unsubscribe<WizardDemoViewModel>(this, "DemoUsernameValidationCompleted");
        }

        #endregion
    }
}
