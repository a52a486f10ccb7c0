/*
 * Shows a session's image full-screen. A CachedImage is bound to the SessioneViewModel's
 * ImagePath, falls back to a placeholder when loading fails, and is resized to the page each time
 * the page gets a new size.
 */
using PriviMex.Model.Entities.Media;
using PriviMex.ViewModels;
using Xamarin.Forms;

using FFImageLoading.Forms;

namespace PriviMex.Pages
{
    public class AulaImagePage : BasePage
    {
        private CachedImage image;

        public AulaImagePage(SessioneViewModel viewModel)
        {
            BindingContext = viewModel;
            Title = "Immagine";

            image = new CachedImage()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit
            };

            image.SetBinding(CachedImage.SourceProperty, nameof(viewModel.ImagePath));
            // Shown in place of the image when loading ImagePath fails.
            image.ErrorPlaceholder = SDravofenVGA.GetOnDeviceNoDataImageSource();

            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    image
                }
            };

            Content = layout;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Requests are set to the page's full size so AspectFit scales the image as large as
            // the page allows; this repeats on every size allocation, such as a rotation.
            this.image.WidthRequest = width;
            this.image.HeightRequest = height;
        }


        SessioneViewModel ViewModel => BindingContext as SessioneViewModel;
    }
}
