/*
 * Builds four Xamarin.Forms views: two chat message cells and two list-row cards, one of them with
 * a checkbox. Each view creates its child controls in its constructor and then listens to its own
 * PropertyChanged event. When a bindable property changes, the handler copies the new value into
 * the matching child label, image or checkbox. The BindableProperty definitions have no change
 * callbacks, so this handler is the only path from a binding to what is shown.
 */
using System;
using FFImageLoading;
using FFImageLoading.Forms;
using Xamarin.Forms;
using PriviMex.Model.Entities.Media;

namespace PriviMex.Views
{
    /// <summary>
    /// Chat cell for a received message: black text on a white card at the start edge, with a
    /// micro-size timestamp under the text.
    /// </summary>
    public class SIncomingMessageViewCell : ViewCell
    {
        public const string TimestampPropertyName = "Timestamp";
        /// <summary>
        /// Defaults to 0. A bound value equal to the current value raises no PropertyChanged, so a
        /// message whose Timestamp stays 0 keeps an empty date label.
        /// </summary>
        public static readonly BindableProperty TimestampProperty = BindableProperty.Create(TimestampPropertyName, typeof(long), typeof(SIncomingMessageViewCell), default(long), BindingMode.OneWay, null, null, null, null, null);

        public const string TextPropertyName = "Text";
        public static readonly BindableProperty TextProperty = BindableProperty.Create(TextPropertyName, typeof(string), typeof(SIncomingMessageViewCell), default(string), BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// These fields are kept so that SetText and SetTimestamp can update the labels after the
        /// bound properties change.
        /// </summary>
        private Label _text;
        private Label _dateTime;

        public long Timestamp { get => (long)GetValue(TimestampProperty); set => SetValue(TimestampProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        /// <summary>
        /// The labels must exist before the card's StackLayout references them, so they are created
        /// first.
        /// </summary>
        public SIncomingMessageViewCell()
        {
            _text = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#000000"),
            };

            _dateTime = new Label()
            {
                TextColor = Color.FromHex("#000000"),
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
            };


            // The card width is 60% of App.DisplayScreenWidth. For example, a width of 400 gives
            // 240. HorizontalOptions.Start keeps the card at the start edge.
            View = new CardView
            {
                Margin = new Thickness(5, 5),
                Padding = new Thickness(8, 8),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = App.DisplayScreenWidth * 0.6,
                Content = new StackLayout()
                {
                    Children = {
                        _text,
                        _dateTime,
                    }
                }
            };


            // Each change is routed by property name. A Text change updates only the text label,
            // and a Timestamp change reformats only the date label.
            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == TextPropertyName)
                {
                    SetText();
                }

                if (a.PropertyName == TimestampPropertyName)
                {
                    SetTimestamp();
                }
            };
        }

        void SetText()
        {
            _text.Text = Text;
        }

        void SetTimestamp()
        {
            // Timestamp is read as milliseconds since the Unix epoch, so 90000 means 90 seconds
            // after it. FromUnixTimeMilliseconds throws ArgumentOutOfRangeException for values
            // outside the DateTimeOffset range.
            DateTime time = DateTimeOffset.FromUnixTimeMilliseconds(Timestamp).UtcDateTime;
            // Converts the UTC instant to the device's local zone and formats it with the current
            // culture's default date and time pattern.
            _dateTime.Text = time.ToLocalTime().ToString();
        }
    }

    /// <summary>
    /// Same structure as the incoming cell, with two differences: white text on a blue card aligned
    /// to the end edge, and the timestamp right-aligned.
    /// </summary>
    public class SOutcomingMessageViewCell : ViewCell
    {
        public const string TimestampPropertyName = "Timestamp";
        public static readonly BindableProperty TimestampProperty = BindableProperty.Create(TimestampPropertyName, typeof(long), typeof(SOutcomingMessageViewCell), default(long), BindingMode.OneWay, null, null, null, null, null);

        public const string TextPropertyName = "Text";
        public static readonly BindableProperty TextProperty = BindableProperty.Create(TextPropertyName, typeof(string), typeof(SOutcomingMessageViewCell), default(string), BindingMode.OneWay, null, null, null, null, null);

        private Label _text;
        private Label _dateTime;

        public long Timestamp { get => (long)GetValue(TimestampProperty); set => SetValue(TimestampProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public SOutcomingMessageViewCell()
        {
            _text = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#FFFFFF"),
            };

            // The End alignment pushes the time to the card's trailing side, while the message
            // text stays start-aligned.
            _dateTime = new Label()
            {
                TextColor = Color.FromHex("#FFFFFF"),
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
            };

            // This card is the same 60% width as the incoming cell, but LayoutOptions.End places
            // it at the opposite edge.
            View = new CardView
            {
                Margin = new Thickness(5, 5),
                Padding = new Thickness(8, 8),
                BackgroundColor = Color.FromHex("#03A9F4"),
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = App.DisplayScreenWidth * 0.6,
                Content = new StackLayout()
                {
                    Children = {
                        _text,
                        _dateTime,
                    }
                }
            };

            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == TextPropertyName)
                {
                    SetText();
                }

                if (a.PropertyName == TimestampPropertyName)
                {
                    SetTimestamp();
                }
            };
        }

        void SetText()
        {
            _text.Text = Text;
        }

        void SetTimestamp()
        {
            // Same conversion as the incoming cell: milliseconds to a UTC DateTime, then local
            // time.
            DateTime time = DateTimeOffset.FromUnixTimeMilliseconds(Timestamp).UtcDateTime;
            _dateTime.Text = time.ToLocalTime().ToString();
        }
    }

    /// <summary>
    /// List-row card with a 48-unit icon column and a bold text column that expands to fill the
    /// rest of the row.
    /// </summary>
    public class SListViewCardCentered : CardView
    {
        public const string IconPathPropertyName = "IconPath";
        /// <summary>
        /// Both properties default to string.Empty. Binding an empty string therefore raises no
        /// change and leaves the icon and text unset.
        /// </summary>
        public static readonly BindableProperty IconPathProperty = BindableProperty.Create(IconPathPropertyName, typeof(string), typeof(SListViewCardCentered), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public const string TextPropertyName = "Text";
        public static readonly BindableProperty TextProperty = BindableProperty.Create(TextPropertyName, typeof(string), typeof(SListViewCardCentered), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public string IconPath { get => (string)GetValue(IconPathProperty); set => SetValue(IconPathProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        /// <summary>
        /// The label and image are locals captured by the PropertyChanged lambda below. That
        /// closure is the only way they are reached after construction.
        /// </summary>
        public SListViewCardCentered()
        {
            Label text = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center,
            };

            // LoadingPlaceholder is shown while the source is loading.
            CachedImage icon = new CachedImage
            {
                LoadingPlaceholder = SDravofenVGA.GetOnDeviceNoDataImageSource(),
                Aspect = Aspect.AspectFit,
            };

            Content = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    new StackLayout()
                    {
                        // The icon column is fixed at 48 units wide, so the text column starts at
                        // the same offset whatever the image size.
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 48,
                        Children =
                        {
                            icon
                        }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        Children =
                        {
                            text
                        }
                    }
                },
                AutomationId = "GroupFrameContainer",
            };

            // Margin and Padding apply to the card itself, outside and around the StackLayout
            // assigned to Content.
            Margin = new  Thickness(5, 5);
            Padding = new Thickness(10, 10);

            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == TextPropertyName)
                {
                    text.Text = Text;
                }

                if (a.PropertyName == IconPathPropertyName)
                {
                    // The string converts implicitly to an ImageSource. An absolute URI becomes a
                    // UriImageSource, and any other string becomes a FileImageSource.
                    icon.Source = IconPath;
                }
            };
        }
    }

    /// <summary>
    /// Selectable list-row card. It adds a checkbox column to the icon and text layout, and the
    /// checkbox state is kept equal to the Selected property.
    /// </summary>
    public class SListViewSelectableCard : CardView
    {
        public const string IconPathPropertyName = "IconPath";
        public static readonly BindableProperty IconPathProperty = BindableProperty.Create(IconPathPropertyName, typeof(string), typeof(SListViewSelectableCard), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public const string TextPropertyName = "Text";
        public static readonly BindableProperty TextProperty = BindableProperty.Create(TextPropertyName, typeof(string), typeof(SListViewSelectableCard), string.Empty, BindingMode.OneWay, null, null, null, null, null);

        public const string SelectedPropertyName = "Selected";
        /// <summary>
        /// TwoWay is the default binding mode, so a tap changes Selected on this card and also
        /// pushes the value back to a source bound with the default mode.
        /// </summary>
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(SelectedPropertyName, typeof(bool), typeof(SListViewSelectableCard), default(bool), BindingMode.TwoWay, null, null, null, null, null);

        public string IconPath { get => (string)GetValue(IconPathProperty); set => SetValue(IconPathProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public bool Selected { get => (bool)GetValue(SelectedProperty); set => SetValue(SelectedProperty, value); }

        /// <summary>
        /// Stored as a field, unlike the label and icon, because UpdateCheckStatus needs to reach
        /// the checkbox from outside the constructor.
        /// </summary>
        private IntelliAbb.Xamarin.Controls.Checkbox checkBox;

        public SListViewSelectableCard()
        {
            Label text = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center,
            };

            CachedImage icon = new CachedImage
            {
                LoadingPlaceholder = SDravofenVGA.GetOnDeviceNoDataImageSource(),
                Aspect = Aspect.AspectFit,
            };

            // Starts unchecked, which matches Selected's default of false. The two agree until one
            // of them changes.
            checkBox = new IntelliAbb.Xamarin.Controls.Checkbox()
            {
                Design = IntelliAbb.Xamarin.Controls.Design.Native,
                IsChecked = false,
                CheckColor = Color.FromHex("#004E90"),
                OutlineColor = Color.FromHex("#004E90"),
                FillColor = Color.FromHex("#FFFFFF"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };

            // This handler sends checkbox changes to Selected. The Selected branch of
            // PropertyChanged sends them back to the checkbox. When the echo sets Selected to the
            // value it already holds, no second PropertyChanged is raised, so the round trip stops
            // after one pass.
            checkBox.IsCheckedChanged += (s, e) =>
            {
                this.Selected = checkBox.IsChecked;
            };

            Content = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 48,
                        Children =
                        {
                            icon
                        }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        Children =
                        {
                            text
                        }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 48,
                        Children =
                        {
                            checkBox
                        }
                    }
                },
                AutomationId = "GroupFrameContainer",
            };

            // The tap recognizer is on the outer StackLayout, so a tap anywhere in the row toggles
            // the checkbox, not only a tap on the box.
            Content.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    UpdateCheckStatus();
                })
            });

            Margin = new Thickness(5, 5);
            Padding = new Thickness(10, 10);

            // Same name-based routing as the centered card, with an extra branch for Selected.
            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == TextPropertyName)
                {
                    text.Text = Text;
                }

                if (a.PropertyName == IconPathPropertyName)
                {
                    icon.Source = IconPath;
                }

                // This branch handles changes from bindings or from code. It moves the checkbox to
                // match Selected, so a selection set by the view model shows up visually.
                if (a.PropertyName == SelectedPropertyName)
                {
                    checkBox.IsChecked = this.Selected;
                }
            };
        }

        /// <summary>
        /// Flips the checkbox rather than Selected directly. Selected then changes through the
        /// IsCheckedChanged handler. For example, tapping an unchecked row sets IsChecked to true,
        /// then Selected becomes true, and the TwoWay binding passes true back to its source.
        /// </summary>
        private void UpdateCheckStatus()
        {
            checkBox.IsChecked = !checkBox.IsChecked;
        }
    }
}
