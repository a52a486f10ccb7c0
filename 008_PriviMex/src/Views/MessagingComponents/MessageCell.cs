/*
 * Keeps each message field in a bindable property of the cell and binds the labels to the cell
 * itself, so a list template can bind these properties and the labels follow. Status is the
 * exception: its change callback writes the status label directly through SetStatus instead of a
 * binding. The author and text labels share TextColor, while the time stays gray.
 */
using Xamarin.Forms;

namespace PriviMex.Views.MessagingComponents
{
    /// <summary>
    /// One chat message: author, text, and a line with the time and the delivery status
    /// (0 waiting or received, 1 sent, 2 read by the school).
    /// </summary>
    public class MessageCell : ViewCell
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(MessageCell), Color.Black);

        public static readonly BindableProperty TimeStampProperty = BindableProperty.Create(nameof(TimeStamp), typeof(string), typeof(MessageCell), default(string));

        public static readonly BindableProperty AuthorNameProperty = BindableProperty.Create(nameof(AuthorName), typeof(string), typeof(MessageCell), default(string));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MessageCell), default(string));

        /// <summary>
        /// The callback runs only when the value changes, so a cell that stays at the default 0
        /// never calls SetStatus and keeps the hidden label the constructor made.
        /// </summary>
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(nameof(Status), typeof(int), typeof(MessageCell), 0,
            propertyChanged: (bindable, oldValue, newValue) => ((MessageCell)bindable).SetStatus());

        private readonly Label _status;

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public string TimeStamp { get => (string)GetValue(TimeStampProperty); set => SetValue(TimeStampProperty, value); }

        public string AuthorName { get => (string)GetValue(AuthorNameProperty); set => SetValue(AuthorNameProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public int Status { get => (int)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }

        public MessageCell()
        {
            var author = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            };
            // source: this binds to the cell's own properties, not to its BindingContext, so the
            // item's data must reach AuthorName and the others through bindings set on the cell.
            author.SetBinding(Label.TextProperty, new Binding(nameof(AuthorName), source: this));
            author.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));

            var text = new Label();
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            text.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));

            var timeStamp = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Color.Gray,
            };
            timeStamp.SetBinding(Label.TextProperty, new Binding(nameof(TimeStamp), source: this));

            // Kept in a field because SetStatus updates it by hand; hidden at first to match the
            // default Status of 0.
            _status = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Color.FromHex("#004E90"),
                IsVisible = false,
            };

            View = new StackLayout
            {
                Padding = new Thickness(10, 5),
                Spacing = 2,
                Children =
                {
                    author,
                    text,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { timeStamp, _status }
                    }
                }
            };
        }

        private void SetStatus()
        {
            // Example: 2 gives "Letto", 1 gives "Inviato", and 0 or any other value gives empty
            // text.
            _status.Text = Status == 2 ? "Letto" : Status == 1 ? "Inviato" : string.Empty;
            // Visibility tests only for a positive value, so 0 and negatives hide the label.
            _status.IsVisible = Status > 0;
        }
    }
}
