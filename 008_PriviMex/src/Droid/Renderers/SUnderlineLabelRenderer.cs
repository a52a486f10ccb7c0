/*
 * Replaces the renderer of every Label in the app, so all labels are drawn underlined. After the
 * base renderer creates the native TextView, the underline flag is added and any TextColor set on
 * the label is applied.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using PriviMex.Droid.Renderers;

using Android.Graphics;

[assembly: ExportRenderer(typeof(Label), typeof(SUnderlineLabelRenderer))]
namespace PriviMex.Droid.Renderers
{
    public class SUnderlineLabelRenderer : LabelRenderer
    {
        public SUnderlineLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Combining keeps every other paint flag, such as antialiasing, and
                // adds underline to them.
                Control.PaintFlags |= PaintFlags.UnderlineText;
                // A default TextColor leaves the platform's text colour in place.
                if (!Element.TextColor.IsDefault)
                    Control.SetTextColor(Element.TextColor.ToAndroid());
            }
        }
    }
}
