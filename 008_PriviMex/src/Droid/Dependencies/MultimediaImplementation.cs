/*
 * Takes a photo with the camera app or picks one from the gallery, then saves it rescaled as a
 * JPEG under the app data Pictures folder. PickPhotoAsync and TakePhotoAsync build an intent and
 * call Start. Start puts the pending TaskCompletionSource, the request code, the size and the
 * quality in static fields, then launches the activity. MainActivity passes every activity result
 * to OnActivityResult, which matches the request code, reads the bytes and runs Scale. It ends the
 * task with the saved file, with null on cancel or with the exception on failure. Because this
 * state is static, only one request is pending at a time.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Provider;
using PriviMex.Media;
using SkiaSharp;

namespace PriviMex.Droid.Dependencies
{
    /// <summary>
    /// Takes a picture with the camera app or picks one from the gallery app (activity results
    /// through MainActivity), and keeps it as a JPEG at the asked size in the app's pictures folder.
    /// </summary>
    public class MultimediaImplementation : IMultimedia
    {
        /// <summary>
        /// These codes tell this class's results apart from the others that reach MainActivity, and
        /// OnActivityResult uses them to choose the gallery branch or the camera branch.
        /// </summary>
        private const int PickPhotoRequestCode = 9101;
        private const int TakePhotoRequestCode = 9102;
        private const string PicturesFolder = "Pictures";
        private const string NotAPictureText = "Il file scelto non è un'immagine.";

        /// <summary>
        /// State of the single pending request, shared by Start and OnActivityResult; _request is
        /// null when nothing is pending.
        /// </summary>
        private static TaskCompletionSource<SMediaFile> _request;
        private static int _requestCode;
        /// <summary>
        /// Full path the camera app is told to write to; OnActivityResult reads it back and
        /// overwrites it with the scaled copy.
        /// </summary>
        private static string _cameraFile;
        private static SPhotoSize _photoSize;
        private static int _compressionQuality;

        private static string PicturesDirectory => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, PicturesFolder);

        public Task Init()
        {
            // Must run before a picked photo is saved, because the gallery branch writes straight
            // into this folder without creating it.
            Directory.CreateDirectory(PicturesDirectory);
            return Task.CompletedTask;
        }

        public bool CameraSupported()
        {
            return Application.Context.PackageManager.HasSystemFeature(PackageManager.FeatureCameraAny);
        }

        public Task<SMediaFile> PickPhotoAsync(SMultimediaPickOptions options)
        {
            var intent = new Intent(Intent.ActionPick);
            intent.SetType("image/*");
            return Start(intent, PickPhotoRequestCode, options.PhotoSize, options.CompressionQuality);
        }

        public Task<SMediaFile> TakePhotoAsync(SMultimediaCameraOptions options)
        {
            // Without a name the file is camera_<ticks>.jpg; options.Directory adds a subfolder,
            // which the next line creates.
            _cameraFile = Path.Combine(PicturesDirectory, options.Directory ?? string.Empty, options.Name ?? "camera_" + DateTime.Now.Ticks + ".jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(_cameraFile));
            var intent = new Intent(MediaStore.ActionImageCapture);
            // The local path becomes a file URI for the camera's output extra.
            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.Parse(new Uri(_cameraFile).AbsoluteUri));
            return Start(intent, TakePhotoRequestCode, options.PhotoSize, options.CompressionQuality);
        }

        private static Task<SMediaFile> Start(Intent intent, int requestCode, SPhotoSize photoSize, int compressionQuality)
        {
            // Only one picker is open at a time: an older request ends as cancelled.
            _request?.TrySetResult(null);
            _request = new TaskCompletionSource<SMediaFile>();
            _requestCode = requestCode;
            _photoSize = photoSize;
            _compressionQuality = compressionQuality;
            // The local copy is returned so the caller keeps this task after OnActivityResult
            // clears the field.
            var request = _request;
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivityForResult(intent, requestCode);
            return request.Task;
        }

        /// <summary>
        /// Called by MainActivity with every activity result; takes those of the open picker. A
        /// cancelled picker gives a null file.
        /// </summary>
        public static void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A result with another request code, or one that comes when nothing is pending,
            // belongs to another caller and is ignored.
            if (_request == null || requestCode != _requestCode)
                return;
            var request = _request;
            // The field is cleared before any work, so a later result with the same code finds no
            // request and does nothing.
            _request = null;
            if (resultCode != Result.Ok)
            {
                request.TrySetResult(null);
                return;
            }
            try
            {
                string target;
                byte[] picture;
                if (requestCode == PickPhotoRequestCode)
                {
                    // A picked picture always goes to a new file named picked_<ticks>.jpg.
                    target = Path.Combine(PicturesDirectory, "picked_" + DateTime.Now.Ticks + ".jpg");
                    using (var input = Application.Context.ContentResolver.OpenInputStream(data.Data))
                    using (var memory = new MemoryStream())
                    {
                        input.CopyTo(memory);
                        picture = memory.ToArray();
                    }
                }
                else
                {
                    target = _cameraFile;
                    picture = File.ReadAllBytes(_cameraFile);
                }
                // For the camera, target is the captured file itself, so the scaled JPEG replaces
                // the original.
                File.WriteAllBytes(target, Scale(picture, _photoSize, _compressionQuality));
                request.TrySetResult(new SMediaFile(target));
            }
            catch (Exception e)
            {
                // Errors from reading, decoding or writing go to the awaiting caller rather than
                // up into MainActivity.
                request.TrySetException(e);
            }
        }

        /// <summary>
        /// The picture as a JPEG at the asked size: Small is a quarter of each side, Medium half,
        /// Large three quarters, any other size the full picture.
        /// </summary>
        private static byte[] Scale(byte[] picture, SPhotoSize photoSize, int compressionQuality)
        {
            using (var bitmap = SKBitmap.Decode(picture))
            {
                if (bitmap == null)
                    throw new InvalidOperationException(NotAPictureText);
                // For a 4000x3000 picture at Medium, the factor 0.5 gives 2000x1500.
                var factor = photoSize == SPhotoSize.Small ? 0.25 : photoSize == SPhotoSize.Medium ? 0.5 : photoSize == SPhotoSize.Large ? 0.75 : 1;
                // Math.Max keeps each side at least one pixel: a side of 3 at Small gives
                // (int)0.75 = 0, which becomes 1.
                var info = new SKImageInfo(Math.Max(1, (int)(bitmap.Width * factor)), Math.Max(1, (int)(bitmap.Height * factor)));
                // At factor 1 the bitmap is copied, not resized; in both cases the new bitmap is
                // disposed by the using.
                using (var scaled = factor < 1 ? bitmap.Resize(info, SKFilterQuality.High) : bitmap.Copy())
                using (var image = SKImage.FromBitmap(scaled))
                using (var data = image.Encode(SKEncodedImageFormat.Jpeg, compressionQuality > 0 ? compressionQuality : 100))
                {
                    return data.ToArray();
                }
            }
        }
    }
}
