/*
 * Holds eight Xamarin.Forms colours with no logic, two for each answer number 1 to 4, told apart
 * by a trailing 0 or 1 in the name.
 */
using Xamarin.Forms;

namespace PriviMex.Model.Entities.Sheet
{
    public class ColorHandler
    {
        public Color Answer10Color { get; set; }

        public Color Answer11Color { get; set; }

        public Color Answer20Color { get; set; }

        public Color Answer21Color { get; set; }

        public Color Answer30Color { get; set; }

        public Color Answer31Color { get; set; }

        public Color Answer40Color { get; set; }

        public Color Answer41Color { get; set; }
    }
}
