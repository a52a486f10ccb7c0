/*
 * Shows a scaled logo above a message whose text comes from the view model's
 * ForceUpdateMessageText. It also calls App.RemoteConfig.ShowForceUpdateMessage each time the page
 * appears.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class ForceUpdatePage : BasePage
    {
        #region Properties
        /// <summary>
        /// Scale is a render transform, so 0.7 draws the logo at 70% of its laid-out size without
        /// shrinking the space it takes.
        /// </summary>
        const double ScalingValue = 0.7;

        private ForceUpdateViewModel ViewModel => BindingContext as ForceUpdateViewModel;
        #endregion

        #region Constructor
        public ForceUpdatePage()
        {
            BindingContext = new ForceUpdateViewModel(this.Navigation);

            var logo = new CachedImage()
            {
                Scale = ScalingValue,
                Aspect = Aspect.AspectFit,
                Source = MediaService.ResolveOSImagePath("logo_quiz_app_blu.png"),
            };

            var lblMarketingMessage = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            // Bound by name, so the text appears only once the view model supplies
            // ForceUpdateMessageText.
            lblMarketingMessage.SetBinding(Label.TextProperty, "ForceUpdateMessageText");

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 100),
                Spacing = 20,
                Children = { logo, lblMarketingMessage }
            };
        }
        #endregion

        #region Override
        protected override void OnAppearing()
        {
            // Runs before base.OnAppearing, so it happens ahead of the base class's appearing
            // handling.
            App.RemoteConfig.ShowForceUpdateMessage();

            base.OnAppearing();
        }
        #endregion
    }
}
