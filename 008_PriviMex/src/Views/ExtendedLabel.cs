using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// Label for long bodies of text in popups: it wraps by word and justifies on the start edge.
    /// </summary>
    public class ExtendedLabel : Label
    {
        public ExtendedLabel()
        {
            LineBreakMode = LineBreakMode.WordWrap;
            HorizontalTextAlignment = TextAlignment.Start;
        }
    }
}
