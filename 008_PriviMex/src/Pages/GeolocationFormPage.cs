/*
 * Builds the wizard step that asks the user to turn on location: an icon, an upper-cased heading,
 * three check-list lines and a button. The button is the only interactive part and forwards to the
 * view model's EnableGeolocationCommand; the page does no location work of its own. Orientation
 * decides both whether the icon shows and how large the top margin is.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.ListItem;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class GeolocationFormPage : ContentView
    {
        /// <summary>
        /// The cast runs on each access, so the click handler uses whatever BindingContext holds
        /// when clicked; a context of any other type gives null here.
        /// </summary>
        private WizardDemoViewModel ViewModel => BindingContext as WizardDemoViewModel;
        const string geolocationText = "Condividi la tua posizione per";

        public GeolocationFormPage(WizardDemoViewModel viewModel,EOrientationValue orientation)
        {
            BindingContext = viewModel;

            var image = new CachedImage() {Source = MediaService.ResolveOSImagePath("ic_map_marker_wizard.png"), Aspect = Aspect.AspectFit };
            image.HeightRequest = 96;
            image.IsVisible = orientation == EOrientationValue.Portrait;

            // The constant is upper-cased at runtime, so the heading shows the capital form of
            // geolocationText.
            var label = new Label() { Text = geolocationText.ToUpper(), TextColor = Color.FromHex("#004E90"), HorizontalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) };

            var enableGeolocationButton = new SFormButton("#004E90", "#FFFFFF") { Text = "Abilita localizzazione" };
            // The command runs with a null parameter, so it cannot rely on receiving one.
            enableGeolocationButton.Clicked += (s, e) => {
                ViewModel.EnableGeolocationCommand.Execute(null);
            };

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = orientation == EOrientationValue.Portrait ? new Thickness(0, 20, 0, 0) : new Thickness(0, 5, 0, 0),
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
                            new SCheckListItem("Scoprire le autoscuole DRAVOFEN più vicine"),
                            new SCheckListItem("Esercitarti con la tua autoscuola di fiducia"),
                            new SCheckListItem("Avere il massimo accesso all'area multimediale DRAVOFEN"),
                            enableGeolocationButton
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Runs the same command as the Clicked lambda wired in the constructor.
        /// </summary>
        private void EnableGeolocationButton_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.EnableGeolocationCommand.Execute(null);
        }
    }
}
