/*
 * Contract for a pager tied to a CarouselViewControl element, with paging that can be switched on
 * or off.
 */
using PriviMex.Views.CarouselView;

namespace PriviMex.Droid.CarouselView
{
    public interface IViewPager
    {
        void SetPagingEnabled(bool enabled);

        void SetElement(CarouselViewControl element);
    }
}
