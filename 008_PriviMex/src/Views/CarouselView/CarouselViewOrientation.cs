/*
 * Carousel orientation, either Horizontal or Vertical.
 */
namespace PriviMex.Views.CarouselView
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }
}
