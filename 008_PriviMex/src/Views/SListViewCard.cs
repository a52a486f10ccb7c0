/*
 * A list card built entirely in code: a 48-unit icon column, a title with an optional message
 * under it, and a notification badge at the end. Six bindable properties hold the card's state.
 * One PropertyChanged handler set up in the constructor copies each changed value into the child
 * view that shows it, so a child changes only after its property is set. A property left at its
 * default never reaches its child, which is harmless because each child starts out matching that
 * default: an empty title, a hidden message and a hidden badge reading "1".
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// List card with an icon column, a bold title over a message and a notification badge; a
    /// card that is not enabled is shown faded.
    /// </summary>
    public class SListViewCard : CardView
    {
        /// <summary>
        /// Only Opacity changes when Enabled is false; IsEnabled is never touched here, so the card
        /// fades but this class does not block input.
        /// </summary>
        private const double DisabledOpacity = 0.4;

        /// <summary>
        /// Each name constant is passed to BindableProperty.Create and reused as a case label in
        /// the constructor's switch, so a property and its handling are tied together by one
        /// string.
        /// </summary>
        public const string IconPathPropertyName = "IconPath";
        public static readonly BindableProperty IconPathProperty = BindableProperty.Create(IconPathPropertyName, typeof(ImageSource), typeof(SListViewCard), null, BindingMode.OneWay, null, null, null, null, null);

        public const string TextPropertyName = "Text";
        public static readonly BindableProperty TextProperty = BindableProperty.Create(TextPropertyName, typeof(string), typeof(SListViewCard), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public const string MessagePropertyName = "Message";
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(MessagePropertyName, typeof(string), typeof(SListViewCard), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public const string HasNotificationPropertyName = "HasNotification";
        /// <summary>
        /// This only shows or hides the badge; the number inside it comes from NotificationCount.
        /// </summary>
        public static readonly BindableProperty HasNotificationProperty = BindableProperty.Create(HasNotificationPropertyName, typeof(bool), typeof(SListViewCard), false, BindingMode.OneWay, null, null, null, null, null);

        public const string NotificationCountPropertyName = "NotificationCount";
        public static readonly BindableProperty NotificationCountProperty = BindableProperty.Create(NotificationCountPropertyName, typeof(int), typeof(SListViewCard), 0, BindingMode.OneWay, null, null, null, null, null);

        public const string EnabledPropertyName = "Enabled";
        /// <summary>
        /// Defaults to true, which matches the full opacity the card starts with, so nothing needs
        /// updating until Enabled is set to false.
        /// </summary>
        public static readonly BindableProperty EnabledProperty = BindableProperty.Create(EnabledPropertyName, typeof(bool), typeof(SListViewCard), true, BindingMode.OneWay, null, null, null, null, null);

        public ImageSource IconPath { get => (ImageSource)GetValue(IconPathProperty); set => SetValue(IconPathProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public string Message { get => (string)GetValue(MessageProperty); set => SetValue(MessageProperty, value); }

        public bool HasNotification { get => (bool)GetValue(HasNotificationProperty); set => SetValue(HasNotificationProperty, value); }

        public int NotificationCount { get => (int)GetValue(NotificationCountProperty); set => SetValue(NotificationCountProperty, value); }

        public bool Enabled { get => (bool)GetValue(EnabledProperty); set => SetValue(EnabledProperty, value); }

        public SListViewCard()
        {
            // The child views are locals captured by the PropertyChanged lambda below, so they can
            // be changed only through the card's bindable properties.
            var text = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center,
            };

            // Hidden until Message is non-empty, so a card with only a title has no blank line
            // under it.
            var message = new Label
            {
                TextColor = Color.FromHex("#000000"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                IsVisible = false,
            };

            var icon = new CachedImage
            {
                Aspect = Aspect.AspectFit,
            };

            // Starts hidden and reading "1", the same text the badge shows for a count of zero or
            // less.
            var notificationCircle = new NotificationCircle("1")
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };

            Content = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    new StackLayout()
                    {
                        // A fixed-width icon column keeps titles aligned across cards in a list,
                        // whatever the width of each image.
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 48,
                        Children = { icon }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        Children = { text, message }
                    },
                    notificationCircle
                },
            };

            Margin = new Thickness(5, 5);
            Padding = new Thickness(10, 10);

            // One handler serves all six properties, and a.PropertyName picks the child to update.
            // Other changes, such as the card's own Opacity set in the Enabled case, fall through
            // the switch untouched.
            PropertyChanged += (s, a) =>
            {
                switch (a.PropertyName)
                {
                    case TextPropertyName:
                        text.Text = Text;
                        break;
                    case MessagePropertyName:
                        message.Text = Message;
                        // Null and empty both hide the label. For example, setting Message to ""
                        // after "Hi" clears the text and hides the line.
                        message.IsVisible = !string.IsNullOrEmpty(Message);
                        break;
                    case IconPathPropertyName:
                        icon.Source = IconPath;
                        break;
                    case HasNotificationPropertyName:
                        notificationCircle.IsVisible = HasNotification;
                        break;
                    case NotificationCountPropertyName:
                        // A count of zero or less still reads "1", as on the home buttons.
                        notificationCircle.Label = NotificationCount > 0 ? NotificationCount.ToString() : "1";
                        break;
                    case EnabledPropertyName:
                        // Applied to the whole card, so the icon, text and badge all fade together
                        // to 0.4.
                        Opacity = Enabled ? 1 : DisabledOpacity;
                        break;
                }
            };
        }
    }
}
