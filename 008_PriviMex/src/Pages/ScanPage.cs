/*
 * Shows a barcode scanner with a drawn overlay of four corner brackets that frame the aiming area.
 * A transparent SkiaSharp canvas is stacked over the ZXing view in a grid. The scanner's analyzing
 * and scanning flags are bound to the view model. While the page is visible, every scan result
 * goes to `AnalyzeResultCommand`. `OnAppearing` turns the scanner on and subscribes to
 * `OnScanResult`. `OnDisappearing` and the back button turn it off, and `OnDisappearing` also
 * unsubscribes, so results arrive only between those calls.
 */
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using PriviMex.ViewModels;
using System.Drawing;
using PriviMex.SettingsService;

namespace PriviMex.Pages
{
    public class ScanPage : BasePage
    {
        #region ViewModel

        ScanViewModel ViewModel { get => BindingContext as ScanViewModel; }

        #endregion

        ZXingScannerView _scannerView;
        SKCanvasView _skView;

        public ScanPage()
        {
            // The page creates its own view model, passing its `Navigation` and a new
            // `LocalSettingsService`.
            BindingContext = new ScanViewModel(Navigation, new LocalSettingsService());

            //Binding the Page's Title property to the ViewModel's Title property
            this.SetBinding(ContentPage.TitleProperty, "Title");

            _skView = new SKCanvasView();
            _skView.PaintSurface += OnPaintSurface;

            _scannerView = new ZXingScannerView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Both flags follow the view model while bound; `OnDisappearing` also sets them
            // directly to false.
            _scannerView.SetBinding(ZXingScannerView.IsAnalyzingProperty, "IsAnalyzing");
            _scannerView.SetBinding(ZXingScannerView.IsScanningProperty, "IsScanning");

            var grid = new Grid();
            // Grid children added later are drawn on top, so the canvas overlay covers the camera
            // view.
            grid.Children.Add(_scannerView);
            grid.Children.Add(_skView);

            Content = grid;
        }

        /// <summary>
        /// Redraws the guide whenever the canvas surface is painted. All coordinates are surface
        /// pixels taken from `e.Info`.
        /// </summary>
        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // Centre of the surface in pixels.
            var centerY = e.Info.Height / 2;
            var centerX = e.Info.Width / 2;
            double PlaceholderSize;

            if (e.Info.Height > e.Info.Width)
            {
                // Half-size of the guide from the difference of the sides; e.g. 1080x1920 gives
                // (1920-1080)/1.5 = 560, limited below to 530 so the corners stay on the surface.
                // A square surface gives 0 and all four brackets meet at the centre.
                PlaceholderSize = (int)((e.Info.Height - e.Info.Width) / 1.5);
            }
            else
            {
                // Landscape uses the same rule with the sides swapped; 1920x1080 also gives 560
                // before the limit.
                PlaceholderSize = (int)((e.Info.Width - e.Info.Height) / 1.5);
            }

            // Keep the guide within half the short side, less the bracket thickness.
            var maxSize = (centerY < centerX ? centerY : centerX) - 10;
            if (PlaceholderSize > maxSize)
                PlaceholderSize = maxSize;

            int BoundsX, BoundsY;

            var canvas = e.Surface.Canvas;
            canvas.Clear();
            // Both operands are integers, so this is integer division. When the clip bounds match
            // the surface, the scale is 1 and the stroke is 10 pixels wide.
            var scale = e.Info.Width / canvas.DeviceClipBounds.Width;
            BoundsX = (int)PlaceholderSize;
            BoundsY = (int)PlaceholderSize;
            // White at alpha 130 of 255, so the camera image stays visible through the brackets.
            var paint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.StrokeAndFill,
                Color = new SKColor(0xff, 0xff, 0xff, 130),
                StrokeCap = SKStrokeCap.Round,
                StrokeWidth = scale * 10
            };
            // Each corner is an L-shaped outline with 100-pixel arms and 10-pixel thickness. It is
            // traced as separate segments, each starting with `MoveTo`, and all four are drawn in
            // one `DrawPath` call.
            var path = new SKPath();

            // Upper-left corner. Its arms run right and down from (centerX - size, centerY -
            // size).
            var ULX = centerX - BoundsX;
            var ULY = centerY - BoundsY;

            path.MoveTo(ULX, ULY);
            path.LineTo(ULX + 100, ULY);
            path.MoveTo(ULX + 100, ULY);
            path.LineTo(ULX + 100, ULY + 10);
            path.MoveTo(ULX + 100, ULY + 10);
            path.LineTo(ULX + 10, ULY + 10);
            path.MoveTo(ULX + 10, ULY + 10);
            path.LineTo(ULX + 10, ULY + 100);
            path.MoveTo(ULX + 10, ULY + 100);
            path.LineTo(ULX, ULY + 100);
            path.MoveTo(ULX, ULY + 100);
            path.LineTo(ULX, ULY);

            // Upper-right corner, mirrored horizontally: its arms run left and down.
            var URX = centerX + BoundsX;
            var URY = centerY - BoundsY;

            path.MoveTo(URX, URY);
            path.LineTo(URX - 100, URY);
            path.MoveTo(URX - 100, URY);
            path.LineTo(URX - 100, URY + 10);
            path.MoveTo(URX - 100, URY + 10);
            path.LineTo(URX - 10, URY + 10);
            path.MoveTo(URX - 10, URY + 10);
            path.LineTo(URX - 10, URY + 100);
            path.MoveTo(URX - 10, URY + 100);
            path.LineTo(URX, URY + 100);
            path.MoveTo(URX, URY + 100);
            path.LineTo(URX, URY);

            // Lower-right corner, mirrored both ways: its arms run left and up.
            var DRX = centerX + BoundsX;
            var DRY = centerY + BoundsY;

            path.MoveTo(DRX, DRY);
            path.LineTo(DRX - 100, DRY);
            path.MoveTo(DRX - 100, DRY);
            path.LineTo(DRX - 100, DRY - 10);
            path.MoveTo(DRX - 100, DRY - 10);
            path.LineTo(DRX - 10, DRY - 10);
            path.MoveTo(DRX - 10, DRY - 10);
            path.LineTo(DRX - 10, DRY - 100);
            path.MoveTo(DRX - 10, DRY - 100);
            path.LineTo(DRX, DRY - 100);
            path.MoveTo(DRX, DRY - 100);
            path.LineTo(DRX, DRY);

            // Lower-left corner, mirrored vertically: its arms run right and up.
            var DLX = centerX - BoundsX;
            var DLY = centerY + BoundsY;

            path.MoveTo(DLX, DLY);
            path.LineTo(DLX + 100, DLY);
            path.MoveTo(DLX + 100, DLY);
            path.LineTo(DLX + 100, DLY - 10);
            path.MoveTo(DLX + 100, DLY - 10);
            path.LineTo(DLX + 10, DLY - 10);
            path.MoveTo(DLX + 10, DLY - 10);
            path.LineTo(DLX + 10, DLY - 100);
            path.MoveTo(DLX + 10, DLY - 100);
            path.LineTo(DLX, DLY - 100);
            path.MoveTo(DLX, DLY - 100);
            path.LineTo(DLX, DLY);

            canvas.DrawPath(path, paint);

            canvas.Scale(scale);
        }

        /// <summary>
        /// Forwards the decoded ZXing result unchanged as the command parameter.
        /// </summary>
        private void ScannerView_OnScanResult(ZXing.Result result)
        {
            ViewModel.AnalyzeResultCommand.Execute(result);
        }
        protected override bool OnBackButtonPressed()
        {
            // Turns the scanner off before the navigation stack pops the page.
            ViewModel.ScannerEnabled(false);
            return base.OnBackButtonPressed();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Setting `Content` to null and back removes the view tree, including the scanner, and
            // re-adds it on each appearance.
            var c = base.Content;
            base.Content = null;
            base.Content = c;
            ViewModel.ScannerEnabled(true);
            // Paired with the removal in `OnDisappearing`, so repeated appearances keep a single
            // subscription instead of adding duplicates.
            _scannerView.OnScanResult += ScannerView_OnScanResult;
        }

        protected override void OnDisappearing()
        {
            ViewModel.ScannerEnabled(false);
            _scannerView.OnScanResult -= ScannerView_OnScanResult;

            // Set directly on the view so the camera stops even if the bound view model values
            // stay true.
            _scannerView.IsAnalyzing = false;
            _scannerView.IsScanning = false;

            base.OnDisappearing();
        }
    }
}
