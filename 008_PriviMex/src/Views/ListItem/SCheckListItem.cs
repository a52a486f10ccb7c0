/*
 * Builds a display-only variant of the checkbox row, with the same grid, padding and label
 * styling, but with a GreenCheckImage instead of an interactive control, so it raises no events.
 */
using PriviMex.Views.Images;
using Xamarin.Forms;

namespace PriviMex.Views.ListItem
{
	public class SCheckListItem : Grid
	{
		public SCheckListItem(string text)
		{
			var label = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Xamarin.Forms.Color.FromHex("#004E90"),
				Text = text,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			};

			var image = new GreenCheckImage { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };

			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			Padding = new Thickness(0, 6, 8, 6);
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			Children.Add(image);
			// Column 1, row 0 places the label beside the image, which is added without
			// coordinates and lands in column 0, row 0.
			Children.Add(label, 1, 0);
		}
	}
}
