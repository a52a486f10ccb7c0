using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Ui
{
    /// <summary>
    /// The flower drawing shown on the app info page.
    /// </summary>
    public class FlowerImage : Image
    {
        private const string FlowerImagePath = "fiore.png";

        public FlowerImage()
        {
            Source = MediaService.ResolveOSImagePath(FlowerImagePath);
            Aspect = Aspect.AspectFit;
            HeightRequest = 160;
        }
    }
}
