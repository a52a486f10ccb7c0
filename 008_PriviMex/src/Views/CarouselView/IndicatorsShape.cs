/*
 * Shape of the carousel's indicators, either Circle or Square.
 */
namespace PriviMex.Views.CarouselView
{
    public enum IndicatorsShape
    {
        Circle,
        Square
    }
}
