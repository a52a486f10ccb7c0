// Stand-in for IntelliAbb.Xamarin.Controls: the Checkbox view (toggled with the console's toggle/tap).
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace IntelliAbb.Xamarin.Controls
{
    public enum Design { Unified, Native, Circle, Squared }

    /// <summary>A check box; a change raises IsCheckedChanged with the new state as parameter.</summary>
    public class Checkbox : View, IScreenText, IScreenToggle
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Checkbox)b).IsCheckedChanged?.Invoke(b, new TappedEventArgs(n)));

        public event EventHandler<TappedEventArgs> IsCheckedChanged;

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public Design Design { get; set; }

        public global::Xamarin.Forms.Color CheckColor { get; set; }

        public global::Xamarin.Forms.Color OutlineColor { get; set; }

        public global::Xamarin.Forms.Color FillColor { get; set; }

        /// <summary>
        /// ScreenText and Toggle serve this stub's text screen and the console's toggle/tap
        /// command.
        /// </summary>
        public string ScreenText => IsChecked ? "[x]" : "[ ]";

        public void Toggle()
        {
            IsChecked = !IsChecked;
        }
    }
}
