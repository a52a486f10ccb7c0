/*
 * Shows a start image and an activity indicator, both bound to a StartViewModel built with this
 * page's Navigation and a LocalSettingsService, and runs its StartCommand every time the page
 * appears.
 */
using PriviMex.SettingsService;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class StartPage : BasePage
    {
        private StartViewModel ViewModel => BindingContext as StartViewModel;
        /// <summary>
        /// The image is drawn at 70% of its laid-out size.
        /// </summary>
        const double ScalingValue = 0.7;

        public StartPage()
        {
            BindingContext = new StartViewModel(
                Navigation,
                new LocalSettingsService()
            );


            BackgroundColor = Color.FromHex("#FFFFFF");

            this.SetBinding(Page.TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(Page.IsBusyProperty, nameof(ViewModel.IsBusy));

            // The image source comes from the view model's StartImageSource and is cached for 48
            // hours.
            var startImage = new FFImageLoading.Forms.CachedImage
            {
                Scale = ScalingValue,
                Aspect = Aspect.AspectFit,
                CacheDuration = new System.TimeSpan(48, 0, 0)
            }.Apply(i => i.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, nameof(ViewModel.StartImageSource)));

            // The binding path is the name nameof gives for ViewModel.IsRunningProperty.
            var startActivityIndicator = new SActivityIndicator().Apply(actInd => actInd.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsRunningProperty)));


            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 100),
                Spacing = 20,
                Children =
                {
                    startImage,
                    startActivityIndicator
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first, so returning to this page starts the
            // command again.
            ViewModel.StartCommand.Execute(null);
        }
    }
}
