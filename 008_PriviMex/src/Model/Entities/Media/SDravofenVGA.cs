/*
 * Resolves an image location either as a remote URL built from a numeric id and a kind code, or as
 * a platform-specific local placeholder file. The Source property turns a URL Path into an image
 * source, while Exists and CanDisplayBig only inspect the Path text. Both public static
 * placeholder getters go through ResolveOSImagePath.
 */
using System;
using System.IO;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.Model.Entities.Media
{
    public class SDravofenVGA : ISMedia
    {
        private const string IOSBaseImagePath = "Images/";
        private const string SorryImagePath = "sorry.png";
        private const string NoImagePath = "no_image.png";
        /// <summary>
        /// This instance field is initialised before any constructor body runs, so the id-based
        /// constructor can already use it as the URL prefix.
        /// </summary>
        private readonly string BaseImageUri = $"{BaseUri.GetBaseUri()}/wwwcommon/";

        /// <summary>
        /// The path where the media file is found
        /// </summary>
        public string Path { get; set; }

        public ImageSource Source
        {
            get
            {
                return ImageSource.FromUri(new Uri(Path));
            }
        }

        public SDravofenVGA(int imageId, int kid, bool placeholder = true)
        {
            if (imageId == 0)
            {
                // With id 0 and placeholder false, Path becomes empty, which makes both Exists and
                // CanDisplayBig return false.
                Path = (placeholder) ? GetNoImageSource().File : string.Empty;
                return;
            }

            string imageIdString = imageId.ToString();
            string filePathBranchIdPrefix = string.Empty;
            string filePathBranch = $"vga";

            // kid 2 and kids 4 or 5 each pick their own folder suffix; any other value keeps the
            // plain "vga" branch.
            if (kid == 2)
            {
                filePathBranch += ".ADR";
            }
            else if (kid == 5 || kid == 4)
            {
                filePathBranch += ".NAU";
            }

            filePathBranch += "//vga";

            // The folder suffix is the id with its last two digits dropped, so 12345 gives "123"
            // and 456 gives "4". Ids below 100 use "0", and ids of 1000000 or more get no suffix
            // at all.
            if (imageId < 100)
            {
                filePathBranchIdPrefix = "0";
            }
            else if (imageId < 1000)
            {
                filePathBranchIdPrefix = imageIdString.Substring(0, 1);
            }
            else if (imageId < 10000)
            {
                filePathBranchIdPrefix = imageIdString.Substring(0, 2);
            }
            else if (imageId < 100000)
            {
                filePathBranchIdPrefix = imageIdString.Substring(0, 3);
            }
            else if (imageId < 1000000)
            {
                filePathBranchIdPrefix = imageIdString.Substring(0, 4);
            }

            // Example: id 12345 with kid 2 yields the base URI followed by
            // "vga.ADR//vga123//12345g.jpg".
            Path = BaseImageUri + filePathBranch + filePathBranchIdPrefix + "//" + imageIdString + "g.jpg";
        }

        public SDravofenVGA(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Try to resolve if the VGA exists
        /// </summary>
        public bool Exists()
        {
            return !string.IsNullOrEmpty(Path);
        }

        /// <summary>
        /// Tells if the image can be resized and resolved again
        /// </summary>
        public bool CanDisplayBig()
        {
            // Only remote paths qualify. Local placeholder file names contain no "http", so they
            // are excluded.
            return !string.IsNullOrEmpty(Path) && Path.Contains("http");
        }

        public static FileImageSource GetNoImageSource()
        {
            return ResolveOSImagePath(NoImagePath);
        }

        public static FileImageSource GetOnDeviceNoDataImageSource()
        {
            return ResolveOSImagePath(SorryImagePath);
        }

        private static FileImageSource ResolveOSImagePath(string fileName)
        {
            string filePath = string.Empty;

            // iOS looks for the file under the "Images/" folder, whereas Android and every other
            // platform use the bare file name.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    filePath = IOSBaseImagePath + fileName;
                    break;
                case Device.Android:
                    filePath = fileName;
                    break;
                default:
                    filePath = fileName;
                    break;
            }

            return ImageSource.FromFile(filePath) as FileImageSource;
        }
    }
}
