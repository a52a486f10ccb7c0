/*
 * A ListView subclass whose constructor is empty, so it behaves as a plain ListView.
 */
using Xamarin.Forms;

namespace PriviMex.Views.MessagingComponents {
	public class MessagingListView : ListView {

        public MessagingListView()
        {
        }
    }
}
