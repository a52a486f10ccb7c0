/*
 * Builds a card for one badge: a stack of the badge's small image, a share-status icon and a
 * progress bar filled from the badge's completion percentage. The share state is read only once,
 * in the constructor. Later, UpdateFacebookImageStatus switches the icon to its full-color look,
 * and nothing switches it back.
 */
using System;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PriviMex.Model.Entities.Badge;
using Xamarin.Forms;
using PriviMex.Services;

namespace PriviMex.Views
{
	public class BadgeView: CardView
	{
        public Badge Badge { get; private set; }

        protected CachedImage badgeImage;
        protected Label badgeLabel;
        private CachedImage facebookImage;

        public BadgeView (Badge badge)
		{
            this.Badge = badge;
            
            Padding = new Thickness(6, 6, 6, 6);
            // These are set after the CardView base constructor has run, so this 10 replaces the 0
            // that CardView assigns on iOS.
            CornerRadius = 10;
                        
            badgeImage = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(badge.GetBadgeSmallImagePath()),
                HeightRequest = 40,
                Aspect = Aspect.AspectFit,
            };

            badgeLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = badge.AverageError.ToString(),
                TextColor = Color.FromHex("#000000"),
            };

            // An unshared badge gets the icon at 0.6 opacity with a grayscale filter. A shared
            // badge shows the icon plain, at 1.0.
            facebookImage = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath("ic_facebook_extra_small_blue.png"),
                HeightRequest = 16,
                Aspect = Aspect.AspectFit,
                Opacity = badge.IsShared() ? 1.0 : 0.6,
                HorizontalOptions = LayoutOptions.Center
            };
            if (!badge.IsShared())
            {
                facebookImage.Transformations.Add(new GrayscaleTransformation());
            }
            var progressbar = new SBadgeProgressBar
            {
                Progress = badge.PercentageCompleted,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children = 
                {
                    badgeImage,
                    facebookImage,
                    progressbar,
                }
            };
            // Opacity is inherited down the element tree. A card that can't be shared is set to
            // 0.4, so an unshared icon at 0.6 inside it renders at 0.4 × 0.6 = 0.24.
            if (!badge.CanBeShared())
            {
                Opacity = 0.4;
            }
            Content = stackLayout; 
        }


        /// <summary>
        /// This runs on the main thread because it changes a live view. The reload is needed so the
        /// image is drawn again without the cleared grayscale filter.
        /// </summary>
        public void UpdateFacebookImageStatus()
        {
			Device.BeginInvokeOnMainThread (() =>
			{
				facebookImage.Transformations.Clear ();
				facebookImage.Opacity = 1.0;
			    facebookImage.ReloadImage();		        
			});
        }
	}
}
