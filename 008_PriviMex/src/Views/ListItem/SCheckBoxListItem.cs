/*
 * Builds a two-column row: a circular IntelliAbb checkbox sits in an auto-width first column and
 * the given text in a star-width second column. Each checkbox toggle is re-raised as this row's
 * own IsCheckedChanged event.
 */
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using IntelliAbb.Xamarin.Controls;

namespace PriviMex.Views.ListItem
{
	public class SCheckBoxListItem : Grid
	{
		public event System.EventHandler<TappedEventArgs> IsCheckedChanged;
		public SCheckBoxListItem(string text)
		{
			Label label = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex("#004E90"),
				Text = text,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
			};

			Checkbox checkBox = new Checkbox
			{
				Design = Design.Circle,
				IsChecked = false,
                CheckColor = Color.FromHex("#004E90"),
				OutlineColor = Color.FromHex("#004E90"),
				FillColor = Color.FromHex("#FFFFFF"),
			};
			// Forwards the toggle with the inner checkbox as sender and its new IsChecked value
			// wrapped in TappedEventArgs; nothing is raised when there are no subscribers.
			checkBox.IsCheckedChanged += (s, e) =>
			{
                IsCheckedChanged?.Invoke(checkBox, new TappedEventArgs(checkBox.IsChecked));
			};

			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			Padding = new Thickness(0, 6, 8, 6);
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			Children.Add(checkBox);
			Children.Add(label, 1, 0);
		}
	}
}
