/*
 * Builds a fixed waiting screen for a wizard step: an icon, a centred message and a running
 * activity indicator, stacked in the middle of the view. Nothing here reacts to input; the view
 * model is only attached as BindingContext, and orientation only decides whether the icon shows.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class DownloadFormPage : ContentView
    {
        /// <summary>
        /// Evaluated on each access, it yields null whenever BindingContext is not a
        /// WizardDemoViewModel.
        /// </summary>
        private WizardDemoViewModel ViewModel => BindingContext as WizardDemoViewModel;
        const string downloadText = "Attendi qualche istante, stiamo configurando l'app...";

        public DownloadFormPage(WizardDemoViewModel viewModel, EOrientationValue orientation)
        {
            BindingContext = viewModel;

            var image = new CachedImage() { Source = MediaService.ResolveOSImagePath("ic_download_network_wizard.png"), Aspect = Aspect.AspectFit };
            image.HeightRequest = 96;
            // Shown only in portrait; any other orientation drops the icon and leaves just the
            // message and spinner.
            image.IsVisible = orientation == EOrientationValue.Portrait;

            var label = new Label() { Text = downloadText, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#004E90"), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };

            // IsRunning is set at creation, so the spinner runs for as long as the view exists.
            var activityIndicator = new SActivityIndicator(Color.FromHex("#004E90")) { IsRunning = true };

            // The outer stack centres the whole block vertically, and the inner stack keeps the
            // label and spinner together, 5 units apart.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Spacing = 5,
                Children =
                {
                    image,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 5,
                        Children =
                        {
                            label,
                            activityIndicator
                        }
                    }
                }
            };
        }
    }
}
