using Xamarin.Forms;

namespace PriviMex.Views.HomePage
{
    /// <summary>
    /// Header image under a scrolling body: while the body scrolls the header moves up more slowly
    /// (the scroll divided by HeaderScrollSpeed), so it seems to lie further away.
    /// </summary>
    public class ParallaxView : ContentView
    {
        private Grid _container;
        private ScrollView _scrollView;

        public Thickness BodyMargin { get; set; }

        public View HeaderContent { get; set; }

        public View BodyContent { get; set; }

        public double HeaderScrollSpeed { get; set; } = 1;

        /// <summary>
        /// Lays the header and the body out and starts following the scroll; calling it again
        /// rebuilds the layout from the same header and body.
        /// </summary>
        public void CreateParallaxView()
        {
            DestroyParallaxView();

            if (BodyContent != null)
            {
                BodyContent.Margin = BodyMargin;
            }

            _scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = BodyContent
            };
            _scrollView.Scrolled += OnScrolled;

            _container = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            if (HeaderContent != null)
            {
                HeaderContent.VerticalOptions = LayoutOptions.Start;
                HeaderContent.TranslationY = 0;
                _container.Children.Add(HeaderContent);
            }
            _container.Children.Add(_scrollView);

            Content = _container;
        }

        /// <summary>
        /// Stops following the scroll and lets the header and body go, so they can be laid out again.
        /// </summary>
        public void DestroyParallaxView()
        {
            if (_scrollView != null)
            {
                _scrollView.Scrolled -= OnScrolled;
                _scrollView.Content = null;
                _scrollView = null;
            }

            if (_container != null)
            {
                _container.Children.Clear();
                _container = null;
            }

            Content = null;
        }

        private void OnScrolled(object sender, ScrolledEventArgs args)
        {
            if (HeaderContent == null || HeaderScrollSpeed == 0)
            {
                return;
            }

            HeaderContent.TranslationY = -args.ScrollY / HeaderScrollSpeed;
        }
    }
}
