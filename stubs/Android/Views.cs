// Stand-in for Android.Views / Android.Widget of Mono.Android: a view tree without drawing, and a LayoutInflater
// that reads the app's layout XML (Resources/layout/NAME.xml, found by the Resource.Layout id) into these views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, ForceNotFullscreen = 2048 }

    [Flags]
    public enum GravityFlags { NoGravity = 0, Center = 17, Top = 48, Bottom = 80, Left = 3, Right = 5 }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }

    public partial class View
    {
        public int Id { get; set; } = -1;
        public string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool NestedScrollingEnabled { get; set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int MinimumHeight { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        /// <summary>The attributes of the layout XML this view came from (empty if made in code).</summary>
        public IReadOnlyDictionary<string, string> LayoutAttributes { get; internal set; } = new Dictionary<string, string>();

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return (size & 0x3fffffff) | (int)mode; }
            public static int GetSize(int measureSpec) { return measureSpec & 0x3fffffff; }
            public static MeasureSpecMode GetMode(int measureSpec) { return (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000)); }
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }

        /// <summary>
        /// Each size is taken straight from its spec whatever the mode, and the height is raised to
        /// MinimumHeight; Android's default gives the minimum under an UNSPECIFIED spec and the
        /// spec size otherwise, even below the minimum, and also applies a minimum width.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = MeasureSpec.GetSize(widthMeasureSpec);
            MeasuredHeight = Math.Max(MinimumHeight, MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        public void Layout(int l, int t, int r, int b)
        {
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            OnLayout(changed, l, t, r, b);
            // A finished layout pass of a window's tree is told to its global layout listeners.
            if (Parent == null) observer?.DispatchOnGlobalLayout();
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        public void SetMinimumHeight(int minHeight) { MinimumHeight = minHeight; }
        /// <summary>The top of this view's tree.</summary>
        public View RootView { get { var view = this; while (view.Parent is View parent) view = parent; return view; } }
        /// <summary>One observer per view tree, kept by its root.</summary>
        public ViewTreeObserver ViewTreeObserver => RootView == this ? observer ?? (observer = new ViewTreeObserver()) : RootView.ViewTreeObserver;
        ViewTreeObserver observer;
        /// <summary>The part of the window not covered by system decor; this device has no soft keyboard (the console types), so it is the whole window.</summary>
        public void GetWindowVisibleDisplayFrame(Android.Graphics.Rect outRect) { var root = RootView; outRect.Left = root.Left; outRect.Top = root.Top; outRect.Right = root.Right; outRect.Bottom = root.Bottom; }
        /// <summary>
        /// Invalidate, RequestLayout and DestroyDrawingCache do nothing here, while on Android they
        /// schedule a redraw or a new layout pass, so sizes and positions change only through
        /// explicit Measure and Layout calls.
        /// </summary>
        public void Invalidate() { }
        public void RequestLayout() { }
        public void DestroyDrawingCache() { }

        /// <summary>
        /// Views start with Id -1, so FindViewById(-1) returns the first view without an id here;
        /// Android returns null for that id (NO_ID).
        /// </summary>
        public View FindViewById(int id) { return FindViewTraversal(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewTraversal(id) as T; }

        internal virtual View FindViewTraversal(int id) { return Id == id ? this : null; }

        protected virtual void OnWindowVisibilityChanged(ViewStates visibility) { }

        /// <summary>The window this view is in becomes visible or hidden (the system's call).</summary>
        public virtual void DispatchWindowVisibilityChanged(ViewStates visibility) { OnWindowVisibilityChanged(visibility); }
    }

    public partial class ViewGroup
    {
        public int ChildCount => Children.Count;
        public View GetChildAt(int index) { return index >= 0 && index < Children.Count ? Children[index] : null; }

        public void AddView(View child, int index)
        {
            // Any index is clamped into range, so -1 inserts the child first; Android appends for
            // -1, throws for other out-of-range indexes, and throws if the child already has a
            // parent, which is not checked here.
            Children.Insert(Math.Min(Math.Max(index, 0), Children.Count), child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (Children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in Children)
            {
                c.Parent = null;
            }
            Children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in Children.ToList())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public override void DispatchWindowVisibilityChanged(ViewStates visibility)
        {
            base.DispatchWindowVisibilityChanged(visibility);
            foreach (var child in Children.ToList())
            {
                child.DispatchWindowVisibilityChanged(visibility);
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class Window : Java.Lang.Object
    {
        View decorView;
        /// <summary>The top view of the window.</summary>
        public View DecorView => decorView ?? (decorView = new ViewGroup());
        public WindowManagerFlags Flags { get; private set; }
        public GravityFlags Gravity { get; private set; }
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Flags &= ~flags; }
        public void SetGravity(GravityFlags gravity) { Gravity = gravity; }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
        public void DispatchOnGlobalLayout() { GlobalLayout?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Builds views from the app's layout XML.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static Dictionary<int, string> layoutNames;
        static Dictionary<string, int> idValues;

        /// <summary>Folders holding layout/NAME.xml (the device may add its own; the app's Resources folder is found by walking up from the program).</summary>
        public static List<string> ResourceDirectories { get; } = new List<string>();

        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = LayoutName(resource) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            var file = FindLayoutFile(name) ?? throw new Android.Content.Res.Resources.NotFoundException("layout/" + name + ".xml");
            var view = Build(XDocument.Load(file).Root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        View Build(XElement element)
        {
            var attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration)
                .ToDictionary(a => a.Name.Namespace == AndroidNs ? "android:" + a.Name.LocalName : a.Name.LocalName, a => a.Value);
            // Tags with no matching view type, such as include, merge, fragment or requestFocus,
            // fail here with InvalidOperationException; Android handles those tags and reports
            // unknown classes with an InflateException.
            var type = ViewType(element.Name.LocalName) ?? throw new InvalidOperationException("Binary XML: Error inflating class " + element.Name.LocalName);
            var attrs = new XmlAttributeSet(attributes);
            View view;
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            if (withAttrs != null)
            {
                view = (View)withAttrs.Invoke(new object[] { Context, attrs });
            }
            else
            {
                view = (View)Activator.CreateInstance(type, Context);
            }
            if (view.Context == null)
            {
                view.Context = Context;
            }
            view.LayoutAttributes = attributes;
            if (attributes.TryGetValue("android:id", out var id))
            {
                // Only the part after the slash is looked up in the Resource.Id fields, so
                // "@+id/title" becomes "title"; a name missing from those fields gives -1.
                view.Id = IdValue(id.Substring(id.IndexOf('/') + 1));
            }
            // No parent-specific layout params type is made, and a missing width or height becomes
            // WrapContent; sizes keep only their leading digits with no density conversion, so
            // "12.5dp" gives 12 and "@dimen/gap" gives 0, where Android resolves the resource and
            // converts units.
            view.LayoutParameters = new ViewGroup.LayoutParams(Dimension(attributes, "android:layout_width"), Dimension(attributes, "android:layout_height"));
            if (view is Android.Widget.TextView text && attributes.TryGetValue("android:text", out var t))
            {
                // The text is kept as written, so "@string/name" stays that literal string, while
                // Android resolves the resource.
                text.Text = t;
            }
            if (attributes.TryGetValue("android:visibility", out var visibility))
            {
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements())
                {
                    group.AddView(Build(child));
                }
            }
            return view;
        }

        static int Dimension(IDictionary<string, string> attributes, string name)
        {
            if (!attributes.TryGetValue(name, out var v)) return ViewGroup.LayoutParams.WrapContent;
            if (v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            if (v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            return int.TryParse(new string(v.TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0;
        }

        /// <summary>android.widget.X / bare X → Android.Widget.X or Android.Views.X; a bound Java class (e.g. com.google...) → its binding type.</summary>
        static Type ViewType(string name)
        {
            var candidates = new List<string>();
            if (name.IndexOf('.') < 0)
            {
                candidates.Add("Android.Widget." + name);
                candidates.Add("Android.Views." + name);
            }
            else
            {
                var parts = name.Split('.');
                candidates.Add(string.Join(".", parts.Take(parts.Length - 1).Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1))) + "." + parts.Last());
            }
            foreach (var asm in AllAssemblies())
            {
                foreach (var c in candidates)
                {
                    var t = asm.GetType(c);
                    if (t != null && typeof(View).IsAssignableFrom(t)) return t;
                }
                if (name.IndexOf('.') > 0)
                {
                    var jni = name.Replace('.', '/');
                    foreach (var t in SafeTypes(asm))
                    {
                        if (typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false).Cast<Android.Runtime.RegisterAttribute>().Any(r => r.Name == jni))
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }

        static IEnumerable<Type> SafeTypes(Assembly asm)
        {
            try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Loaded assemblies plus those they reference (a binding assembly may not be loaded yet).</summary>
        static List<Assembly> AllAssemblies()
        {
            var seen = new Dictionary<string, Assembly>();
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            while (pending.Count > 0)
            {
                var a = pending.Dequeue();
                if (seen.ContainsKey(a.FullName)) continue;
                seen[a.FullName] = a;
                if (a != typeof(View).Assembly && !a.GetReferencedAssemblies().Any(r => r.Name == typeof(View).Assembly.GetName().Name)) continue;
                foreach (var r in a.GetReferencedAssemblies())
                {
                    if (!seen.ContainsKey(r.FullName))
                    {
                        try { pending.Enqueue(Assembly.Load(r)); } catch (Exception) { }
                    }
                }
            }
            return seen.Values.Where(a => a == typeof(View).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(View).Assembly.GetName().Name)).ToList();
        }

        /// <summary>The app's Resource.NESTED class fields (aapt output), value → name.</summary>
        static IEnumerable<FieldInfo> ResourceFields(string nested)
        {
            foreach (var asm in AllAssemblies())
            {
                foreach (var t in SafeTypes(asm).Where(t => t.Name == nested && t.DeclaringType?.Name == "Resource"))
                {
                    foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        yield return f;
                    }
                }
            }
        }

        static string LayoutName(int id)
        {
            lock (ResourceDirectories)
            {
                if (layoutNames == null || !layoutNames.ContainsKey(id))
                {
                    layoutNames = new Dictionary<int, string>();
                    foreach (var f in ResourceFields("Layout"))
                    {
                        layoutNames[(int)f.GetValue(null)] = f.Name;
                    }
                }
                return layoutNames.TryGetValue(id, out var n) ? n : null;
            }
        }

        internal static int IdValue(string name)
        {
            lock (ResourceDirectories)
            {
                if (idValues == null || !idValues.ContainsKey(name))
                {
                    idValues = new Dictionary<string, int>();
                    foreach (var f in ResourceFields("Id"))
                    {
                        idValues[f.Name] = (int)f.GetValue(null);
                    }
                }
                return idValues.TryGetValue(name, out var v) ? v : -1;
            }
        }

        static string FindLayoutFile(string name)
        {
            var dirs = new List<string>(ResourceDirectories);
            foreach (var start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    dirs.Add(Path.Combine(d.FullName, "Resources"));
                    dirs.Add(Path.Combine(d.FullName, "008_PriviMex", "Resources"));
                }
            }
            return dirs.Select(d => Path.Combine(d, "layout", name + ".xml")).FirstOrDefault(File.Exists);
        }

        sealed class XmlAttributeSet : Java.Lang.Object, Android.Util.IAttributeSet
        {
            public XmlAttributeSet(IDictionary<string, string> values) { Values = values; }
            public IDictionary<string, string> Values { get; }
            public int AttributeCount => Values.Count;
            /// <summary>
            /// The namespace argument is ignored: the bare name is tried first, then the name with
            /// the android: prefix, so "layout_width" finds "android:layout_width" whatever
            /// namespace is asked for.
            /// </summary>
            public string GetAttributeValue(string ns, string name) { return Values.TryGetValue(name, out var v) ? v : Values.TryGetValue("android:" + name, out v) ? v : null; }
        }
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object { }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        protected FrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public string Text { get; set; }
        public Android.Graphics.PaintFlags PaintFlags { get; set; } = Android.Graphics.PaintFlags.AntiAlias;
        public Android.Graphics.Color TextColor { get; private set; } = Android.Graphics.Color.Black;
        public void SetTextColor(Android.Graphics.Color color) { TextColor = color; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        /// <summary>What the view shows: a resource id, uri or name (for the console).</summary>
        public string ImageSource { get; set; }
        public void SetImageResource(int resId) { ImageSource = "res:" + resId; }
        public void SetImageURI(Android.Net.Uri uri) { ImageSource = uri?.ToString(); }
    }

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public event EventHandler DataSetChanged;
        public void NotifyDataSetChanged() { DataSetChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly IList<T> objects;

        /// <summary>
        /// The text view resource id is ignored, and rows are plain TextViews.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            this.objects = objects ?? new List<T>();
        }

        public Context Context { get; }
        public override int Count => objects.Count;
        public T GetItem(int position) { return objects[position]; }
        /// <summary>
        /// A recycled convertView comes back unchanged, with no text set for the new position,
        /// while Android's ArrayAdapter writes the item's text into it.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) { return convertView ?? new TextView(Context) { Text = objects[position]?.ToString() }; }
    }

    /// <summary>A list: its rows are the adapter's views, made when the adapter is set or changes.</summary>
    public class ListView : ViewGroup
    {
        IListAdapter adapter;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }

        public IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter is BaseAdapter oldBase) oldBase.DataSetChanged -= OnChanged;
                adapter = value;
                if (adapter is BaseAdapter newBase) newBase.DataSetChanged += OnChanged;
                Fill();
            }
        }

        void OnChanged(object sender, EventArgs e) { Fill(); }

        /// <summary>
        /// Every row is built at once, each with a null convertView, and all are rebuilt on every
        /// change; Android's ListView makes rows only for visible positions and reuses them.
        /// </summary>
        void Fill()
        {
            RemoveAllViews();
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                AddView(adapter.GetView(i, null, this));
            }
        }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public View Anchor { get; private set; }
        public void SetAnchorView(View view) { Anchor = view; }
    }

    /// <summary>Plays a video through a MediaPlayer stand-in (loads the stream, reports prepared and completion).</summary>
    public class VideoView : View
    {
        Android.Media.MediaPlayer player;
        Android.Media.MediaPlayer.IOnPreparedListener prepared;
        Android.Media.MediaPlayer.IOnCompletionListener completion;
        Android.Media.MediaPlayer.IOnErrorListener error;
        bool startWhenPrepared;

        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }

        public Android.Net.Uri VideoUri { get; private set; }
        public MediaController MediaController { get; private set; }
        public bool IsPlaying => player != null && player.IsPlaying;
        public int CurrentPosition => player?.CurrentPosition ?? 0;
        public int Duration => player?.Duration ?? -1;

        public void SetMediaController(MediaController controller) { MediaController = controller; }
        public void SetOnPreparedListener(Android.Media.MediaPlayer.IOnPreparedListener l) { prepared = l; }
        public void SetOnCompletionListener(Android.Media.MediaPlayer.IOnCompletionListener l) { completion = l; }
        public void SetOnErrorListener(Android.Media.MediaPlayer.IOnErrorListener l) { error = l; }

        public void SetVideoURI(Android.Net.Uri uri)
        {
            StopPlayback();
            VideoUri = uri;
            var mp = new Android.Media.MediaPlayer();
            player = mp;
            mp.Prepared += (s, e) =>
            {
                prepared?.OnPrepared(mp);
                if (startWhenPrepared) mp.Start();
            };
            mp.Completion += (s, e) => completion?.OnCompletion(mp);
            mp.Error += (s, e) =>
            {
                bool handled = error != null && error.OnError(mp, e.What, e.Extra);
                if (!handled) completion?.OnCompletion(mp);
            };
            player.SetDataSource(uri.ToString());
            player.PrepareAsync();
        }

        public void Start()
        {
            if (player == null) return;
            if (player.IsPrepared) player.Start(); else startWhenPrepared = true;
        }

        public void Pause() { startWhenPrepared = false; player?.Pause(); }

        /// <summary>Opens the video again after its surface went (it plays on Start).</summary>
        public void Resume()
        {
            if (player == null && VideoUri != null)
            {
                var uri = VideoUri;
                startWhenPrepared = false;
                SetVideoURI(uri);
            }
        }

        /// <summary>As a VideoView's surface is destroyed when its window goes, the player is released and the video stops.</summary>
        protected override void OnWindowVisibilityChanged(ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);
            if (visibility == ViewStates.Gone)
            {
                startWhenPrepared = false;
                StopPlayback();
            }
        }

        public void StopPlayback()
        {
            if (player != null)
            {
                player.Stop();
                player.Release();
                player = null;
            }
        }
    }
}
