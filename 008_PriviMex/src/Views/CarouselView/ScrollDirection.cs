/*
 * Four carousel scroll directions, covering both the horizontal and vertical axes.
 */
namespace PriviMex.Views.CarouselView
{
    public enum ScrollDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
