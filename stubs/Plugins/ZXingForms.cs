// Stand-in for ZXing.Net.Mobile.Forms: the scanner view decodes a picture file handed over by the console
// (scan FILE) with the real ZXing.Net, in place of the camera.
using System;
using System.Drawing;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>The camera scanner view.</summary>
    public class ZXingScannerView : View, IScreenText, IScreenPictureTarget
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public string ScreenText => "Camera scanner (" + (IsScanning && IsAnalyzing ? "scanning: use scan FILE" : "paused") + ")";

        /// <summary>Decodes the picture; a found code is raised as OnScanResult (while scanning and analysing).</summary>
        public void TakePicture(string file)
        {
            if (!IsScanning || !IsAnalyzing)
            {
                TextScreen.Notice("the scanner is paused");
                return;
            }
            Result result;
            using (var bitmap = new Bitmap(file))
            {
                result = new BarcodeReader { AutoRotate = true, Options = { TryHarder = true } }.Decode(bitmap);
            }
            if (result == null)
            {
                TextScreen.Notice("no code found in " + System.IO.Path.GetFileName(file));
                return;
            }
            OnScanResult?.Invoke(result);
        }
    }
}
