/*
 * Adds four bindable properties to the right-to-left label, each defaulting to false or zero and
 * binding one-way. Nothing in this class reacts to their values; it only stores them.
 */
using Xamarin.Forms;

namespace PriviMex.Views
{
	/// <summary>
	/// Magic label: a right-to-left aware Label with extra bindable properties for
	/// timer display and native font sizing.
	/// </summary>
	public class MagicLabel: RTLLabel
	{
		/// <summary>
		/// The Create calls below repeat these strings as literals instead of using the constants,
		/// so a rename has to change both places.
		/// </summary>
		public const string IsTimerPropertyName = "IsTimer";
		public const string NativeFontSizePropertyName = "NativeFontSize";
		public const string MaxNativeFontSizePropertyName = "MaxNativeFontSize";
		public const string ScaleFontPropertyName = "ScaleFont";

		public static readonly BindableProperty IsTimerProperty =
			BindableProperty.Create("IsTimer", typeof(bool), typeof(MagicLabel), false, BindingMode.OneWay);
		/// <summary>
		/// The default is 0f, not 0, because the wrappers unbox with (float), and a boxed int
		/// default would make that cast throw.
		/// </summary>
		public static readonly BindableProperty NativeFontSizeProperty =
			BindableProperty.Create ("NativeFontSize", typeof(float), typeof(MagicLabel), 0f, BindingMode.OneWay);
		public static readonly BindableProperty MaxNativeFontSizeProperty =
			BindableProperty.Create ("MaxNativeFontSize", typeof(float), typeof(MagicLabel), 0f, BindingMode.OneWay);
		public static readonly BindableProperty ScaleFontProperty =
			BindableProperty.Create ("ScaleFont", typeof(bool), typeof(MagicLabel), false, BindingMode.OneWay);

		/// <summary>
		/// These wrappers only forward to GetValue and SetValue, so setting a value through a
		/// binding, through SetValue or through the property gives the same stored value.
		/// </summary>
		public bool IsTimer
		{
			get
			{
				return (bool)GetValue(IsTimerProperty);
			}
			set
			{
				SetValue(IsTimerProperty, value);
			}
		}
		public float NativeFontSize
		{
			get
			{
				return (float)GetValue(NativeFontSizeProperty);
			}
			set
			{
				SetValue(NativeFontSizeProperty, value);
			}
		}
		/// <value>The max native font size.</value>
		public float MaxNativeFontSize
		{
			get
			{
				return (float)GetValue(MaxNativeFontSizeProperty);
			}
			set
			{
				SetValue(MaxNativeFontSizeProperty, value);
			}
		}
		/// <value><c>true</c> if scale font; otherwise, <c>false</c>.</value>
		public bool ScaleFont
		{
			get
			{
				return (bool)GetValue(ScaleFontProperty);
			}
			set
			{
				SetValue(ScaleFontProperty, value);
			}
		}
	}  
}
