// Stand-in for SkiaSharp.Views.Forms: a canvas view painted with the real SkiaSharp into an off-screen surface.
using System;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace SkiaSharp.Views.Forms
{
    /// <summary>What a paint handler gets: the surface and its size.</summary>
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    /// <summary>A view its owner draws on; on the text screen it says that it is a drawing.</summary>
    public class SKCanvasView : View, IScreenText
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public bool IgnorePixelScaling { get; set; }

        /// <summary>Asks the owner to draw again: paints once into a surface of the view's requested size.</summary>
        public void InvalidateSurface()
        {
            var info = new SKImageInfo(Math.Max(1, (int)(WidthRequest > 0 ? WidthRequest : 360)), Math.Max(1, (int)(HeightRequest > 0 ? HeightRequest : 200)));
            using (var surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        public string ScreenText => "(drawing)";
    }
}
