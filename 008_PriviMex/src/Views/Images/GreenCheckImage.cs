using PriviMex.Services;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.Views.Images
{
    /// <summary>
    /// The green tick shown beside a completed step.
    /// </summary>
    public class GreenCheckImage : Image
    {
        public GreenCheckImage()
        {
            Source = MediaService.ResolveOSImagePath(Strings.DravofenGreenCheckImagePath);
            Aspect = Aspect.AspectFit;
            WidthRequest = 24;
            HeightRequest = 24;
        }
    }
}
