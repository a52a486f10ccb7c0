/*
 * An Entry whose text and placeholder share one color, either the fixed default or one passed in
 * as hex strings.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
	public class SEntry: Entry
	{
		public SEntry ()
		{
			this.TextColor = Color.FromHex("#004E90");
			this.PlaceholderColor = Color.FromHex("#004E90");
        }

		public SEntry(string textColorHex, string placeholderColorHex)
		{
			this.TextColor = Color.FromHex(textColorHex);
			this.PlaceholderColor = Color.FromHex(placeholderColorHex);
        }
	}
}
