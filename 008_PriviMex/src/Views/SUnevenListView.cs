/*
 * A ListView preset for rows of differing heights, with no separators and filling its width, plus
 * a CollectionView subclass that adds nothing.
 */
using Xamarin.Forms;

namespace PriviMex.Views {
    public class SUnevenListView : ListView {
        public SUnevenListView() {
            // Lets each row take its own height instead of one fixed row height.
            HasUnevenRows = true;
            SeparatorVisibility = SeparatorVisibility.None;
            HorizontalOptions = LayoutOptions.Fill;
        }
    }

    public class SUnevenCollectionView : CollectionView {
        public SUnevenCollectionView() {
        }
    }
}
