/*
 * Adds a crop toolbar item to each CropPage and, when it is tapped, turns the page's picture bytes
 * into a square JPEG file in the avatar directory. The bytes go through SkiaSharp in CropSquare
 * and are written to disk. The file's path then goes to the page's avatar service. After that the
 * page is marked as cropped, its refresh action runs, ImageCropped is broadcast through
 * MessagingCenter and the page is popped.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using PriviMex.Droid.Dependencies;
using PriviMex.Droid.Renderers;
using PriviMex.Util;
using PriviMex.Views;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CropPage), typeof(CropPageRenderer))]
namespace PriviMex.Droid.Renderers
{
    /// <summary>
    /// Crops the picture of a CropPage to the centred square the round avatar shows: the
    /// "Ritaglia" toolbar item saves it through the page's avatar service, refreshes the caller
    /// and closes the page; back leaves the avatar as it was.
    /// </summary>
    public class CropPageRenderer : PageRenderer
    {
        private const string CropText = "Ritaglia";
        private const string CropErrorText = "Non è stato possibile ritagliare l'immagine.";
        private const int AvatarSide = 512;
        private const int AvatarQuality = 90;

        /// <summary>
        /// Kept so the item can be taken off the old page when the renderer is bound to another
        /// element.
        /// </summary>
        private ToolbarItem _cropItem;

        public CropPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            // The item leaves the previous page before a new one is made, so a reused renderer
            // never leaves its button on the page it used to show.
            if (e.OldElement != null && _cropItem != null)
            {
                e.OldElement.ToolbarItems.Remove(_cropItem);
            }

            if (e.NewElement is CropPage page)
            {
                _cropItem = new ToolbarItem { Text = CropText, Command = new Command(async () => await Crop(page)) };
                page.ToolbarItems.Add(_cropItem);
            }
        }

        private static async Task Crop(CropPage page)
        {
            // Taps after a successful crop do nothing; a failed crop leaves DidCrop false, so the
            // user can try again.
            if (page.DidCrop)
                return;
            // The tick count makes each crop a new file name rather than overwriting the last one.
            var path = Path.Combine(AvatarService.AvatarDirectory, "avatar_" + DateTime.Now.Ticks + ".jpg");
            try
            {
                Directory.CreateDirectory(AvatarService.AvatarDirectory);
                File.WriteAllBytes(path, CropSquare(page.Image));
            }
            catch (Exception e)
            {
                // Decode, directory and write failures all end here. A picture SkiaSharp cannot
                // decode gives a null bitmap, and the exception from reading its size also lands
                // here. The avatar is not changed.
                await page.DisplayAlert(CropText, CropErrorText + "\n" + e.Message, Strings.Ok);
                return;
            }
            // The avatar is set before the refresh action and the message, so anything they
            // trigger already sees the new path.
            page.AvatarService.SetAvatar(path);
            page.DidCrop = true;
            page.RefreshAction?.Invoke();
            MessagingCenter.Send<object>(page, MessagingProtocol.ImageCropped);
            await page.Navigation.PopAsync();
        }

        /// <summary>The centred square of the picture, at most AvatarSide pixels a side, as a JPEG.</summary>
        private static byte[] CropSquare(byte[] picture)
        {
            using (var bitmap = SKBitmap.Decode(picture))
            {
                // Example: 1200×800 gives side 800 and target 512. The source square starts at
                // ((1200-800)/2, 0) = (200, 0) and is scaled down to 512×512. A 300×400 picture
                // gives 300×300 and is never scaled up.
                var side = Math.Min(bitmap.Width, bitmap.Height);
                var target = Math.Min(side, AvatarSide);
                var source = SKRectI.Create((bitmap.Width - side) / 2, (bitmap.Height - side) / 2, side, side);
                using (var surface = SKSurface.Create(new SKImageInfo(target, target)))
                using (var paint = new SKPaint { FilterQuality = SKFilterQuality.High })
                {
                    surface.Canvas.DrawBitmap(bitmap, source, SKRect.Create(target, target), paint);
                    using (var image = surface.Snapshot())
                    using (var data = image.Encode(SKEncodedImageFormat.Jpeg, AvatarQuality))
                    {
                        return data.ToArray();
                    }
                }
            }
        }
    }
}
