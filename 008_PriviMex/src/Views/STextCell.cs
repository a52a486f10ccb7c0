/*
 * Subclass of TextCell that adds nothing to the base; its constructor is empty.
 */
using Xamarin.Forms;

namespace PriviMex.Views {
    public class STextCell : TextCell {
        public STextCell() {
        }
    }
}
