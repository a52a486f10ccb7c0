// Stand-in for FFImageLoading (FFImageLoading.Forms, .Transformations, .Work): cached images shown as their source.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading
{
    /// <summary>The loader of the package: a load request names a picture of the app.</summary>
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Work.TaskParameter LoadCompiledResource(string resourceName)
        {
            return new Work.TaskParameter { Source = resourceName };
        }
    }

    /// <summary>Where a loaded picture goes on Android.</summary>
    public static class TaskParameterPlatformExtensions
    {
        public static void Into(this Work.TaskParameter parameters, global::Android.Widget.ImageView imageView)
        {
            imageView.ImageSource = parameters.Source;
        }
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A picture to load.</summary>
    public class TaskParameter
    {
        public string Source { get; set; }
    }


    /// <summary>A transformation applied to a loaded picture.</summary>
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>Shows the picture in grey tones.</summary>
    public class GrayscaleTransformation : FFImageLoading.Work.ITransformation
    {
        public string Key => "Grayscale";
    }

    /// <summary>Crops the picture to a circle with an optional border.</summary>
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
        public CircleTransformation()
        {
        }

        public CircleTransformation(double borderSize, string borderHexColor)
        {
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }

        public string Key => "Circle" + BorderSize + BorderHexColor;
    }
}

namespace FFImageLoading.Forms
{
    /// <summary>An image with caching options; on the text screen it shows as its source and transformations.</summary>
    public class CachedImage : Image
    {
        public TimeSpan? CacheDuration { get; set; }

        public List<FFImageLoading.Work.ITransformation> Transformations { get; set; } = new List<FFImageLoading.Work.ITransformation>();

        public ImageSource ErrorPlaceholder { get; set; }

        public ImageSource LoadingPlaceholder { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public double DownsampleWidth { get; set; }

        public double DownsampleHeight { get; set; }

        public bool DownsampleUseDipUnits { get; set; }

        /// <summary>Loads the source again (applies changed transformations).</summary>
        public void ReloadImage()
        {
            OnPropertyChanged(nameof(Source));
        }
    }
}
