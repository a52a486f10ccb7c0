/*
 * Wraps a Gruppo entity as a selectable display entry. Name, IconPath and Selected are bindable
 * properties, so setting them through SetValue notifies bound views, while Group is a plain
 * property that carries the entity without any notification.
 */
using PriviMex.Model.Entities;
using Xamarin.Forms;

namespace PriviMex.Views.Item
{
	public class SelectableGroupItem : BindableObject
	{
		public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(SelectableGroupItem), string.Empty);

		public static readonly BindableProperty IconPathProperty = BindableProperty.Create(nameof(IconPath), typeof(string), typeof(SelectableGroupItem), string.Empty);

		public static readonly BindableProperty SelectedProperty = BindableProperty.Create(nameof(Selected), typeof(bool), typeof(SelectableGroupItem), false);

		/// <summary>
		/// String forms of the three bindable property names, matching what nameof yields for the
		/// registered properties.
		/// </summary>
		public const string NamePropertyName = "Name";

		public const string IconPathPropertyName = "IconPath";

		public const string SelectedPropertyName = "Selected";

		public Gruppo Group { get; set; }

		public string Name
		{
			get => (string)GetValue(NameProperty);
			set => SetValue(NameProperty, value);
		}

		public string IconPath
		{
			get => (string)GetValue(IconPathProperty);
			set => SetValue(IconPathProperty, value);
		}

		public bool Selected
		{
			get => (bool)GetValue(SelectedProperty);
			set => SetValue(SelectedProperty, value);
		}
	}
}
