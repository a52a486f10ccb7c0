/*
 * A Button that holds two tint color strings; the constructor only stores them and sets no Button
 * color itself.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
	public class SFormButton: Button
	{
		public string BackgroundTintColor { get; set; }
		public string TextTintColor { get; set; }

		public SFormButton(string backgroundTintColor, string textTintColor)
		{
			this.BackgroundTintColor = backgroundTintColor;
			this.TextTintColor = textTintColor;

		}
	}
}
