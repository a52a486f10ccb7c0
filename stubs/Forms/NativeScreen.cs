// Stand-in for the Android screen (Xamarin.Forms.Platform.Android) while an activity of the app is in front of the
// Forms one (the 360° video player): its views as text, numbered where the user can press them (tap N); and the
// video views of a page's renderer (the video player page).
using System;
using System.Collections.Generic;
using System.Text;

namespace Xamarin.Forms.Platform.Android
{
    public static partial class TextScreen
    {
        static readonly List<Action> nativeShown = new List<Action>();

        /// <summary>The activity in front of the Forms one (the current activity while it runs and shows views), or null.</summary>
        static global::Android.App.Activity FrontActivity
        {
            get
            {
                var front = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                return Activity != null && front != null && front != Activity && !front.IsFinishing && front.ContentView != null ? front : null;
            }
        }

        /// <summary>Writes the activity in front, if there is one, in place of the Forms page.</summary>
        static bool RenderActivity(StringBuilder text)
        {
            nativeShown.Clear();
            var front = FrontActivity;
            if (front == null)
            {
                return false;
            }
            text.AppendLine(" " + front.GetType().Name + "   (activity in front of the app's page; back leaves a fullscreen mode, else closes it)");
            text.AppendLine(new string('-', 64));
            WalkNative(front.ContentView, 1, text);
            return true;
        }

        static void WalkNative(global::Android.Views.View view, int depth, StringBuilder text)
        {
            if (view.Visibility != global::Android.Views.ViewStates.Visible)
            {
                return;
            }
            var pad = new string(' ', 1 + 2 * depth);
            var widget = Java.Interop.VrWidgetViewJava.Of(view);
            if (widget != null)
            {
                nativeShown.Add(widget.Tap);
                text.AppendLine(pad + "[" + nativeShown.Count + "] " + widget.ScreenText);
                foreach (var button in widget.Buttons)
                {
                    var pressed = button;
                    nativeShown.Add(() => widget.Press(pressed));
                    text.AppendLine(pad + "  [" + nativeShown.Count + "] [ " + button + " ]");
                }
            }
            else if (view is global::Android.Widget.TextView label && !string.IsNullOrEmpty(label.Text))
            {
                text.AppendLine(pad + label.Text);
            }
            if (view is global::Android.Views.ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    WalkNative(group.GetChildAt(i), depth + 1, text);
                }
            }
        }

        /// <summary>The back key on the activity in front: a VR widget in a fullscreen mode leaves it first (true when one did).</summary>
        static bool BackNative()
        {
            var front = FrontActivity;
            return front != null && BackNative(front.ContentView);
        }

        static bool BackNative(global::Android.Views.View view)
        {
            var widget = Java.Interop.VrWidgetViewJava.Of(view);
            if (widget != null && widget.BackPressed())
            {
                return true;
            }
            var group = view as global::Android.Views.ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                if (BackNative(group.GetChildAt(i)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The video views a page's renderer shows (e.g. the video player page), one line each.</summary>
        static void WalkRendererMedia(Page page, StringBuilder text)
        {
            var renderer = Platform.GetRenderer(page);
            if (renderer?.View != null)
            {
                DescribeVideos(renderer.View, text);
            }
        }

        static void DescribeVideos(global::Android.Views.View view, StringBuilder text)
        {
            if (view is global::Android.Widget.VideoView video && video.VideoUri != null)
            {
                var uri = video.VideoUri.ToString();
                var seconds = (video.Duration / 1000.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s";
                var state = video.IsPlaying ? "playing (" + seconds + ")" : video.Duration < 0 ? "loading" : "paused at " + (video.CurrentPosition / 1000.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s of " + seconds;
                text.AppendLine("   VideoView " + uri.Substring(uri.LastIndexOf('/') + 1) + ": " + state);
            }
            if (view is global::Android.Views.ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    DescribeVideos(group.GetChildAt(i), text);
                }
            }
        }

        /// <summary>Presses view N of the activity in front.</summary>
        static string TapNative(int n)
        {
            if (n < 1 || n > nativeShown.Count)
            {
                return "no element " + n + " on the screen (try s)";
            }
            nativeShown[n - 1]();
            Changed();
            return null;
        }
    }
}
