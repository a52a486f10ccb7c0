/*
 * Shows one image as a popup, scaled to fit and centred over a translucent black backdrop. Tapping
 * the image runs the view model's PopImageCommand, and OnBackgroundClicked returns false.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.ViewModels.Interface;
using FFImageLoading.Forms;


namespace PriviMex.Pages.Popup
{
    public class ImagePopupPage : PopupPage
    {

        /// <summary>
        /// Null whenever BindingContext is not a PopupImageViewModel.
        /// </summary>
        private PopupImageViewModel ViewModel
        {
            get { return BindingContext as PopupImageViewModel; }
            set { BindingContext = value; }
        }

        public ImagePopupPage(ImageSource source)
        {
            BindingContext = new PopupImageViewModel();
            // ARGB hex: alpha 0x99 is 153 of 255, so the backdrop is black at about 60% opacity.
            BackgroundColor = Color.FromHex("#99000000");
            HasSystemPadding = true;

            var img = new FFImageLoading.Forms.CachedImage()
            {
                Aspect = Aspect.AspectFit,
                Source = source,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,

            };

            // This works only because BindingContext was set first; before that ViewModel is null
            // and this line would throw.
            img.GestureRecognizers.Add(new TapGestureRecognizer() { Command = ViewModel.PopImageCommand });

            Content = img;
        }
            

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

    }
}
