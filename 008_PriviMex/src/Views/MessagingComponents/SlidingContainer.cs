/*
 * A StackLayout subclass with an empty constructor, adding nothing to StackLayout.
 */
using Xamarin.Forms;

namespace PriviMex.Views.MessagingComponents {
    public class SlidingContainer : StackLayout {

        public SlidingContainer() {
		}
    }
}
