// Stand-in for the device's gallery and camera apps (what Android starts for ACTION_PICK / ACTION_GET_CONTENT of
// images and for MediaStore.ACTION_IMAGE_CAPTURE), Android.Provider.MediaStore and PackageManager's camera feature. The request waits until the
// user hands a picture file (console: gallery FILE); the camera app writes it to the EXTRA_OUTPUT file. The result
// reaches the asking activity's OnActivityResult, as on a device; back cancels it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace Android.Content.PM
{
    /// <summary>What the device has: a camera (its pictures come from the console, like the gallery's).</summary>
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraAny = "android.hardware.camera.any";

        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>The device's hardware features; a device may take some away.</summary>
        public static HashSet<string> Features { get; } = new HashSet<string> { FeatureCamera, FeatureCameraAny };

        public bool HasSystemFeature(string name) { return Features.Contains(name); }
    }
}

namespace Android.App
{
    /// <summary>The gallery and camera apps of the device and the picture requests waiting on them.</summary>
    public static class PictureApps
    {
        sealed class Request
        {
            public Activity From;
            public Intent Intent;
            public int Code;
        }

        static readonly List<Request> waiting = new List<Request>();

        /// <summary>What the app in front asks for ("gallery" or "camera"), or null when no picture app is open.</summary>
        public static string Waiting { get { lock (waiting) { return waiting.Count == 0 ? null : IsCapture(waiting[0].Intent) ? "camera" : "gallery"; } } }

        static bool IsCapture(Intent intent) { return intent.Action == Android.Provider.MediaStore.ActionImageCapture; }

        /// <summary>Opens the picture app for an intent it handles; false for any other intent.</summary>
        internal static bool Start(Activity from, Intent intent, int requestCode)
        {
            var pick = (intent.Action == Intent.ActionPick || intent.Action == Intent.ActionGetContent) && (intent.Type ?? string.Empty).StartsWith("image/");
            if (intent.Component != null || !(pick || IsCapture(intent)))
            {
                return false;
            }
            lock (waiting)
            {
                waiting.Add(new Request { From = from, Intent = intent, Code = requestCode });
            }
            return true;
        }

        /// <summary>The user hands a picture to the open app: the gallery returns its URI, the camera stores it in EXTRA_OUTPUT.</summary>
        public static void Hand(string file)
        {
            Request request;
            lock (waiting)
            {
                request = waiting.FirstOrDefault();
                if (request == null)
                {
                    return;
                }
                waiting.Remove(request);
            }
            var data = new Intent();
            if (IsCapture(request.Intent))
            {
                var output = request.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
                if (output == null)
                {
                    request.From.PerformActivityResult(request.Code, Result.Canceled, null);
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(output.Path));
                File.Copy(file, output.Path, true);
            }
            else
            {
                data.SetData(Android.Net.Uri.Parse(new Uri(file).AbsoluteUri));
            }
            request.From.PerformActivityResult(request.Code, Result.Ok, data);
        }

        /// <summary>The back key in the picture app: the request ends with RESULT_CANCELED. False when none is open.</summary>
        public static bool Cancel()
        {
            Request request;
            lock (waiting)
            {
                request = waiting.LastOrDefault();
                if (request == null)
                {
                    return false;
                }
                waiting.Remove(request);
            }
            request.From.PerformActivityResult(request.Code, Result.Canceled, null);
            return true;
        }
    }
}
