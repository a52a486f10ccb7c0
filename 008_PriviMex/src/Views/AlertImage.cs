using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// Small translation-error icon beside a question or an answer; tapping it shows the error
    /// report.
    /// </summary>
    public class AlertImage : CachedImage
    {
        public AlertImage()
        {
            Aspect = Aspect.AspectFit;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            WidthRequest = 30;
            IsVisible = false;
        }
    }
}
