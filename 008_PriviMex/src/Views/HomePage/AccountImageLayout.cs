/*
 * Builds a two-image badge once in the constructor and exposes both images so callers set their
 * sources. The avatar fills the cell and is cropped to a circle; the course icon is fixed at 30 by
 * 30 and aligned to the end on both axes.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace PriviMex.Views.HomePage
{
    /// <summary>
    /// The learner's round avatar with the icon of the active course in its lower right corner.
    /// </summary>
    public class AccountImageLayout : ContentView
    {
        public CachedImage AccountImage { get; }

        public CachedImage CourseImage { get; }

        public AccountImageLayout()
        {
            AccountImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                CacheDuration = new System.TimeSpan(0),
                Transformations = new System.Collections.Generic.List<FFImageLoading.Work.ITransformation>
                {
                    new CircleTransformation
                    {
                        // Adds a white ring 4 units wide around the circular crop.
                        BorderHexColor = "#FFFFFF",
                        BorderSize = 4
                    }
                }
            };

            CourseImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };

            // Both children share the single default cell; the one added later is drawn above, so
            // the course icon overlaps the avatar's corner.
            Content = new Grid
            {
                Children =
                {
                    AccountImage,
                    CourseImage
                }
            };
        }
    }
}
