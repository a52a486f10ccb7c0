// Stand-in for the Android support libraries (Android.Support.V4.App, V7.App, Design bottom sheet), Google Play
// services availability (Android.Gms.Common) and Plugin.CurrentActivity.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public string Tag { get; internal set; }
        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public bool IsAdded { get; internal set; }

        /// <summary>Called when the fragment is attached and created by its manager.</summary>
        internal virtual void PerformAdd() { }
        internal virtual void PerformRemove() { }
    }

    /// <summary>A fragment that shows a dialog: created and shown when the fragment is added.</summary>
    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;

        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState) { return new Dialog(Activity); }

        public virtual void SetupDialog(Dialog dialog, int style) { }

        /// <summary>
        /// Show, like every commit here, adds the fragment and creates and shows its dialog before
        /// returning; on Android the transaction is only scheduled, and the dialog appears later in
        /// the fragment's lifecycle.
        /// </summary>
        public virtual void Show(FragmentManager manager, string tag)
        {
            var ft = manager.BeginTransaction();
            ft.Add(this, tag);
            ft.Commit();
        }

        public virtual void Dismiss()
        {
            if (IsAdded)
            {
                Activity?.SupportFragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
            }
            else
            {
                Dialog?.Dismiss();
            }
        }

        internal override void PerformAdd()
        {
            Dialog = OnCreateDialog(null);
            SetupDialog(Dialog, StyleNormal);
            Dialog.Show();
        }

        internal override void PerformRemove()
        {
            Dialog?.Dismiss();
        }
    }

    /// <summary>The fragments of an activity.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Fragment> fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }

        public IList<Fragment> Fragments => fragments.AsReadOnly();

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }

        public Fragment FindFragmentByTag(string tag) { return fragments.Find(f => f.Tag == tag); }

        internal void Apply(List<KeyValuePair<Fragment, string>> adds, List<Fragment> removes)
        {
            foreach (var f in removes)
            {
                if (fragments.Remove(f))
                {
                    f.IsAdded = false;
                    f.PerformRemove();
                }
            }
            foreach (var a in adds)
            {
                if (a.Key.IsAdded)
                {
                    throw new Java.Lang.IllegalStateException("Fragment already added: " + a.Key.GetType().Name);
                }
                a.Key.Tag = a.Value;
                a.Key.Activity = activity;
                a.Key.IsAdded = true;
                fragments.Add(a.Key);
                a.Key.PerformAdd();
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<KeyValuePair<Fragment, string>> adds = new List<KeyValuePair<Fragment, string>>();
        readonly List<Fragment> removes = new List<Fragment>();
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag) { adds.Add(new KeyValuePair<Fragment, string>(fragment, tag)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { removes.Add(fragment); return this; }

        public int Commit()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
            manager.Apply(adds, removes);
            // Always 0 here; Android returns the back stack entry id, or a negative number when
            // the transaction was not added to the back stack.
            return 0;
        }

        public int CommitAllowingStateLoss() { return Commit(); }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly Context context;
        NotificationManagerCompat(Context context) { this.context = context; }

        public static NotificationManagerCompat From(Context context) { return new NotificationManagerCompat(context); }

        public bool AreNotificationsEnabled() { return NotificationManager.Enabled; }

        public void CancelAll() { ((NotificationManager)(context ?? Android.App.Application.Context).GetSystemService(Context.NotificationService)).CancelAll(); }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context) { }
    }

    public class AppCompatDialogFragment : Android.Support.V4.App.DialogFragment
    {
        public override Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState) { return new AppCompatDialog(Activity); }
    }
}

namespace Android.Support.Design.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        /// <summary>
        /// The attributes are ignored here, unlike the library's constructor, which reads them.
        /// </summary>
        public CoordinatorLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public Behavior Behavior { get; set; }
        }

        public abstract class Behavior : Java.Lang.Object { }
    }

    /// <summary>The behaviour that makes a view a bottom sheet; moving it to a state tells the callback.</summary>
    public class BottomSheetBehavior : CoordinatorLayout.Behavior
    {
        public const int StateDragging = 1;
        public const int StateSettling = 2;
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;

        BottomSheetCallback callback;
        internal View Sheet;

        public int State { get; private set; } = StateCollapsed;

        public void SetBottomSheetCallback(BottomSheetCallback callback) { this.callback = callback; }

        /// <summary>The user drags the sheet to a state (e.g. StateHidden to swipe it away).</summary>
        public void SetState(int state)
        {
            // Every state, StateDragging and StateSettling included, is stored and reported to the
            // callback at once; the library rejects those two with an IllegalArgumentException and
            // usually reports StateSettling before reaching the target state.
            State = state;
            callback?.OnStateChanged(Sheet, state);
        }

        public abstract class BottomSheetCallback : Java.Lang.Object
        {
            public abstract void OnSlide(View bottomSheet, float slideOffset);
            public abstract void OnStateChanged(View bottomSheet, int newState);
        }
    }

    /// <summary>A dialog whose content sits in a sheet with a BottomSheetBehavior, inside a coordinator.</summary>
    public class BottomSheetDialog : Android.Support.V7.App.AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context) { }

        public BottomSheetBehavior Behavior { get; private set; }

        public override void SetContentView(View view)
        {
            var coordinator = new CoordinatorLayout(Context);
            var sheet = new Android.Widget.FrameLayout(Context);
            Behavior = new BottomSheetBehavior { Sheet = sheet };
            sheet.LayoutParameters = new CoordinatorLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) { Behavior = Behavior };
            sheet.AddView(view);
            coordinator.AddView(sheet);
            base.SetContentView(coordinator);
        }
    }

    public class BottomSheetDialogFragment : Android.Support.V7.App.AppCompatDialogFragment
    {
        public override Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState) { return new BottomSheetDialog(Activity); }
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    /// <summary>Play services of the device stand-in: present unless the device says otherwise.</summary>
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public static bool Present { get; set; } = true;
        public virtual int IsGooglePlayServicesAvailable(Context context) { return Present ? ConnectionResult.Success : ConnectionResult.ServiceMissing; }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Activity activity, Android.OS.Bundle bundle);
        void Init(Android.App.Application application);
    }

    /// <summary>The activity in front; kept up to date by the activity lifecycle (as the plugin's lifecycle callbacks do).</summary>
    public static class CrossCurrentActivity
    {
        sealed class Implementation : ICurrentActivity
        {
            public Activity Activity { get; set; }
            public Context AppContext => Android.App.Application.Context ?? Activity;
            public void Init(Activity activity, Android.OS.Bundle bundle) { Activity = activity; }
            /// <summary>
            /// Does nothing here; the plugin registers activity lifecycle callbacks on the
            /// application so that Activity follows the activity in front.
            /// </summary>
            public void Init(Android.App.Application application) { }
        }

        static readonly Implementation current = new Implementation();

        public static ICurrentActivity Current => current;

        internal static void Track(Activity activity) { current.Activity = activity; }
    }
}
