/*
 * Subclass of ScrollView that adds nothing to the base; its constructor is empty.
 */
using Xamarin.Forms;

namespace PriviMex.Views {
    public class SScrollView : ScrollView {
        public SScrollView() {
        }
    }
}
