/*
 * Turns a Xamarin.Forms view into a laid-out native Android view. When the view has no renderer,
 * or its renderer has no tracker, it creates and attaches a renderer first, then lays out both the
 * Forms view and the native view.
 */
using System;
using Xamarin.Forms;
using Android.Views;
using ViewForms = Xamarin.Forms.View;
using AndroidView = Android.Views.View;
using Rectangle = Xamarin.Forms.Rectangle;
using Xamarin.Forms.Platform.Android;
using static Android.Views.ViewGroup;
using AndroidAppRect = Android.Graphics.Rect;
using Xamarin.Forms.Platform.Android.FastRenderers;


namespace PriviMex.Droid.CarouselView
{
	public static class ViewExtensions
	{
		public static AndroidView ToAndroid(this ViewForms view, Rectangle size)
		{
			// The renderer is created with the application context, not an Activity.
			if (Platform.GetRenderer(view) == null || Platform.GetRenderer(view)?.Tracker == null)
                Platform.SetRenderer(view, Platform.CreateRendererWithContext(view, Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext));

			IVisualElementRenderer visualElementRenderer = Platform.GetRenderer(view);

			AndroidView viewGroup = visualElementRenderer.View;
			visualElementRenderer.Tracker?.UpdateLayout();
			// Width matches the parent and height wraps the content.
			ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

			viewGroup.LayoutParameters = layoutParams;
			view.Layout(size);
			// Native bounds come from WidthRequest and HeightRequest, not from size; in
			// Xamarin.Forms, unset requests are -1.
			viewGroup.Layout(0, 0, (int)view.WidthRequest, (int)view.HeightRequest);
			return viewGroup;
		}
	}
}
