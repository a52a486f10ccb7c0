/*
 * Shows the app logo above a server-maintenance message. The message text is bound to the view
 * model's `ServerMaintenanceMessageText`. Before the base appearing logic runs, each appearance
 * calls `App.RemoteConfig.ShowServerMaintenanceMessage`.
 */
using PriviMex.ViewModels;
using PriviMex.Services;
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace PriviMex.Pages
{
    public class ServerMaintenancePage : BasePage
    {
        #region ViewModel

        ServerMaintenanceViewModel ViewModel { get => BindingContext as ServerMaintenanceViewModel; }

        #endregion

        /// <summary>
        /// A render scale of 0.7 shrinks the logo as drawn, but it keeps its full layout space.
        /// </summary>
        const double ScalingValue = 0.7;

        public ServerMaintenancePage()
        {
            // The page creates its own view model from its `Navigation` object.
            BindingContext = new ServerMaintenanceViewModel(Navigation);

            var ImageLogoApp = new CachedImage()
            {
                Scale = ScalingValue,
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("logo_quiz_app_blu.png")
            };

            var WelcomeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            // The label shows nothing until the view model supplies this text.
            WelcomeLabel.SetBinding(Label.TextProperty, "ServerMaintenanceMessageText");

            // Centred column with 30 horizontal and 100 vertical padding and 20 between the logo
            // and the message.
            var MainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 100),
                Spacing = 20,
                Children = {
				    ImageLogoApp,
                    WelcomeLabel
			    }
            };

            Content = MainLayout;
        }

        protected override void OnAppearing()
        {
            // Called before `base.OnAppearing`, so it runs ahead of any appearing handling in the
            // base page.
            App.RemoteConfig.ShowServerMaintenanceMessage();

            base.OnAppearing();
        }
    }
}
