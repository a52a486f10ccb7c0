/*
 * Ties a label's horizontal text alignment to a right-to-left flag: true aligns the text to End,
 * false to Start.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
	public class RTLLabel: Label
	{               
        public const string IsRightToLeftPropertyName = "IsRightToLeft";

        public static readonly BindableProperty IsRightToLeftProperty =
            BindableProperty.Create("IsRightToLeft", typeof(bool), typeof(RTLLabel), false, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => ((RTLLabel)bindable).HorizontalTextAlignment = ((bool)newValue) ? TextAlignment.End : TextAlignment.Start);

        public bool IsRightToLeft
        {
            get { return (bool)GetValue(IsRightToLeftProperty); }
            set
            {
                SetValue(IsRightToLeftProperty, value);
                // The change callback fires only when the value actually changes, so this line
                // reapplies the alignment even when the same value is set again.
                HorizontalTextAlignment = (IsRightToLeft) ? TextAlignment.End : TextAlignment.Start;
            }
        }
    } 
}
