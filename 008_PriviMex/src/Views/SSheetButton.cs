using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// Answer button of a sheet: its tint is the background colour, so binding TintColor to an
    /// answer colour paints the button as the answer is given and corrected.
    /// </summary>
    public class SSheetButton : Button
    {
        private static readonly Color DefaultTintColor = Color.FromHex("#004E90");

        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(SSheetButton), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((SSheetButton)bindable).ApplyTintColor((Color)newValue));

        public SSheetButton()
        {
            ApplyTintColor(Color.Default);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        /// <summary>
        /// Takes colours, caption, width and enabled state from a quiz button description; an
        /// empty caption or a zero width leaves the current one.
        /// </summary>
        public void SetFromButtonInfo(SButtonInfo buttonInfo)
        {
            TextColor = Color.FromHex(buttonInfo.TextColor);
            TintColor = Color.FromHex(buttonInfo.Color);
            IsEnabled = buttonInfo.Enabled;

            if (!string.IsNullOrEmpty(buttonInfo.Text))
            {
                Text = buttonInfo.Text;
            }
            if (buttonInfo.WidthRequest > 0)
            {
                WidthRequest = buttonInfo.WidthRequest;
            }
        }

        private void ApplyTintColor(Color color)
        {
            BackgroundColor = color == Color.Default ? DefaultTintColor : color;
        }
    }
}
