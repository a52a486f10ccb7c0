/*
 * Shows a list of BottomSheetItem entries in a Material bottom-sheet dialog on Android. Callers
 * pass the list through SetContent; Show then builds a BottomSheetListDialogFragment for the
 * current activity and adds it to the MainActivity fragment manager. Hide dismisses the most
 * recently shown fragment. When the fragment's dialog is set up, it inflates a layout holding a
 * ListView and fills it through WhatsNewAdapter. That adapter inflates one row per item with the
 * item's title, detail and an icon loaded by FFImageLoading. A callback attached to the sheet
 * dismisses the dialog once the sheet is dragged to the hidden state.
 */
using System;
using System.Collections.Generic;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using Android.App;
using PriviMex.Dependencies;
using Android.Support.V4.App;
using Android.Content;
using Plugin;
using FFImageLoading;

namespace PriviMex.Droid.Dependencies
{
    using Dialog = Android.App.Dialog;

    public class BottomSheetImplementation : IBottomSheet
    {
        List<BottomSheetItem> _list;
        BottomSheetListDialogFragment _dialog;

        /// <summary>
        /// Needs a prior Show, since _dialog is assigned only there.
        /// </summary>
        public void Hide()
        {
            _dialog.Dismiss();
        }

        public void SetContent(List<BottomSheetItem> list)
        {
            _list = list;
        }

        public void Show()
        {
            // The fragment keeps the list reference it was given here, so replacing the list with
            // SetContent later does not change a sheet that is already shown.
            _dialog = new BottomSheetListDialogFragment(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, _list);
            // The current activity has to be a MainActivity, because the cast yields null for any
            // other activity type.
            _dialog.Show((Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MainActivity).SupportFragmentManager, _dialog.Tag);
        }
    }

    public class BottomSheetListDialogFragment : BottomSheetDialogFragment
    {
        private readonly Context context;
        private readonly List<BottomSheetItem> list;

        public BottomSheetListDialogFragment(Context context, List<BottomSheetItem> list)
        {
            this.context = context;
            this.list = list;
        }

        public override void Show(Android.Support.V4.App.FragmentManager manager, string tag)
        {
            try
            {
                var ft = manager.BeginTransaction();
                ft.Add(this, tag);
                // CommitAllowingStateLoss adds the fragment even after the activity has saved its
                // state, where a plain Commit would throw. Any exception in this block is caught,
                // and Show then returns without displaying anything.
                ft.CommitAllowingStateLoss();
            }
            catch (Exception ex)
            {

            }
        }

        public override void SetupDialog(Dialog dialog, int style)
        {
            base.SetupDialog(dialog, style);
            var view = (context as Activity).LayoutInflater.Inflate(Resource.Layout.bottom_sheet_list_fragment, null) as CoordinatorLayout;

            var listView = view.FindViewById<ListView>(Resource.Id.whats_new_list);
            // NestedScrollingEnabled exists from Lollipop on, so older versions leave the list
            // with its default scrolling.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                listView.NestedScrollingEnabled = true;
            }

            WhatsNewAdapter adapter = new WhatsNewAdapter(context, Resource.Layout.bottom_sheet_list_item_fragment, list);
            listView.Adapter = adapter;
            dialog.SetContentView(view);

            // The BottomSheetBehavior belongs to the dialog's container that wraps the inflated
            // view. Its layout parameters can only be read from that parent after SetContentView
            // has placed the view.
            var parent = view.Parent as View;
            var layoutParams = parent.LayoutParameters as CoordinatorLayout.LayoutParams;
            var behavior = layoutParams.Behavior;
            if (behavior != null && behavior is BottomSheetBehavior)
            {
                (behavior as BottomSheetBehavior).SetBottomSheetCallback(new BottomSheetListCallback(dialog));
            }
        }

        class BottomSheetListCallback : BottomSheetBehavior.BottomSheetCallback
        {
            private Dialog _dialog;
            public BottomSheetListCallback(Dialog dialog)
            {
                _dialog = dialog;
            }

            public override void OnSlide(Android.Views.View bottomSheet, float slideOffset)
            {
            }

            public override void OnStateChanged(Android.Views.View bottomSheet, int newState)
            {
                if (newState == BottomSheetBehavior.StateHidden)
                {
                    _dialog.Dismiss();
                }
            }
        }
    }

    public class WhatsNewAdapter : ArrayAdapter<BottomSheetItem>
    {
        private readonly Context context;

        public WhatsNewAdapter(Context context, int textViewResourceId, List<BottomSheetItem> objects) : base(context, textViewResourceId, objects)
        {
            this.context = context;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Each call inflates a fresh row instead of reusing convertView.
            convertView = (context as Activity).LayoutInflater.Inflate(Resource.Layout.bottom_sheet_list_item_fragment, null);

            TextView title = (TextView)convertView.FindViewById(Resource.Id.bottom_sheet_item_title);
            TextView description = (TextView)convertView.FindViewById(Resource.Id.bottom_sheet_item_subtitle);
            ImageView icon = (ImageView)convertView.FindViewById(Resource.Id.bottom_sheet_item_image);

            var item = GetItem(position);
            title.Text = item.Title;
            description.Text = item.Detail;
            // item.Image is passed to LoadCompiledResource as the name of a resource compiled into
            // the app; the icon is filled when FFImageLoading finishes loading it.
            ImageService.Instance
                        .LoadCompiledResource(item.Image)
                        .Into(icon);
              
            return convertView;
        }
    }
}
