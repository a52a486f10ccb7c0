/*
 * A ProgressBar subtype that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
	public class SBadgeProgressBar : ProgressBar
	{
		public SBadgeProgressBar ()
		{
		}
	}
}
