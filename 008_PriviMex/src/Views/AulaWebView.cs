using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// Web view of a live classroom room; Uri is the room address the page opens.
    /// </summary>
    public class AulaWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(AulaWebView), default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
