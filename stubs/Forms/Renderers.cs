// Stand-in for the renderer classes of Xamarin.Forms.Platform.Android: a renderer is an Android view group (of the
// Android stand-in) bound to its Forms element; Platform keeps and creates them from [assembly: ExportRenderer].
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    /// <summary>What the platform knows of a renderer.</summary>
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        VisualElementTracker Tracker { get; }

        AView View { get; }

        event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        void SetElement(VisualElement element);
    }

    /// <summary>Keeps the native view placed where the Forms element is laid out (in pixels).</summary>
    public class VisualElementTracker
    {
        readonly IVisualElementRenderer renderer;

        public VisualElementTracker(IVisualElementRenderer renderer)
        {
            this.renderer = renderer;
        }

        public void UpdateLayout()
        {
            var element = renderer.Element;
            if (element == null)
            {
                return;
            }
            var scale = Device.Info?.ScalingFactor ?? 1;
            var bounds = element.Bounds;
            renderer.View.Layout((int)(bounds.X * scale), (int)(bounds.Y * scale), (int)(bounds.Right * scale), (int)(bounds.Bottom * scale));
        }
    }

    /// <summary>A renderer: an Android view group for one Forms element.</summary>
    public class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer(AContext context) : base(context)
        {
            Tracker = new VisualElementTracker(this);
        }

        public TElement Element { get; private set; }

        public VisualElementTracker Tracker { get; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            SetElement((TElement)element);
        }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
                Platform.SetRenderer(element, this);
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(e.OldElement, e.NewElement));
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    /// <summary>A renderer that shows its element through one native control.</summary>
    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public ViewRenderer(AContext context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    /// <summary>The renderer of elements no exported renderer claims.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(AContext context) : base(context)
        {
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(AContext context) : base(context)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(AContext context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new global::Android.Widget.TextView(Context));
                }
                Control.Text = e.NewElement.Text;
                Control.SetTextColor(e.NewElement.TextColor.ToAndroid());
            }
            base.OnElementChanged(e);
        }

        /// <summary>
        /// Only Text changes reach the TextView in this stub, while Xamarin.Forms' LabelRenderer
        /// also follows later changes of text color, font and its other properties.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>The scroll view's renderer; OnElementChanged takes the untyped arguments, as the real one does.</summary>
    public class ScrollViewRenderer : AViewGroup, IVisualElementRenderer
    {
        /// <summary>
        /// This stub derives from a plain view group and does not scroll, while Xamarin.Forms'
        /// ScrollViewRenderer is a NestedScrollView.
        /// </summary>
        public ScrollViewRenderer(AContext context) : base(context)
        {
            Tracker = new VisualElementTracker(this);
        }

        public ScrollView Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public VisualElementTracker Tracker { get; }

        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        /// <summary>
        /// Unlike VisualElementRenderer above, this stub does not unhook the old element or listen
        /// to property changes, so nothing set after binding reaches the view.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (ScrollView)element;
            if (element != null)
            {
                Platform.SetRenderer(element, this);
            }
            OnElementChanged(new VisualElementChangedEventArgs(old, element));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
            ElementChanged?.Invoke(this, e);
        }
    }

    /// <summary>Makes the Android view of a cell.</summary>
    public class CellRenderer
    {
        protected Cell Cell { get; set; }

        public AView GetCell(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            Cell = item;
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            return new global::Android.Widget.TextView(context) { Text = item?.ToString() };
        }
    }

    public class TextCellRenderer : CellRenderer
    {
        /// <summary>
        /// Text and Detail share one TextView here, joined by a line break, and the detail color is
        /// not applied; Xamarin.Forms' TextCellRenderer shows them in separate text views.
        /// </summary>
        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            var cell = (TextCell)item;
            var view = convertView as global::Android.Widget.TextView ?? new global::Android.Widget.TextView(context);
            view.Text = string.IsNullOrEmpty(cell.Detail) ? cell.Text : cell.Text + "\n" + cell.Detail;
            view.SetTextColor(cell.TextColor.ToAndroid());
            return view;
        }
    }

    /// <summary>Keeps each element's renderer and makes new ones from the exported renderers.</summary>
    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return element != null && renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            renderers.Remove(element);
            if (renderer != null)
            {
                renderers.Add(element, renderer);
            }
        }

        /// <summary>The renderer exported for the element's type (or its nearest base type), bound to the element.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, AContext context)
        {
            var type = RendererType(element.GetType()) ?? typeof(DefaultRenderer);
            var ctor = type.GetConstructor(new[] { typeof(AContext) });
            var renderer = (IVisualElementRenderer)(ctor != null ? ctor.Invoke(new object[] { context }) : Activator.CreateInstance(type));
            renderer.SetElement(element);
            return renderer;
        }

        /// <summary>The exported renderer type for an element type, if any.</summary>
        public static Type RendererType(Type elementType)
        {
            var exports = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).ToList();
            for (var type = elementType; type != null && type != typeof(object); type = type.BaseType)
            {
                var export = exports.FirstOrDefault(x => x.ViewType == type && typeof(IVisualElementRenderer).IsAssignableFrom(x.RendererType));
                if (export != null)
                {
                    return export.RendererType;
                }
            }
            return null;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
        {
            if (color.IsDefault)
            {
                return global::Android.Graphics.Color.Black;
            }
            return new global::Android.Graphics.Color((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }
}

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    /// <summary>The fast renderers' namespace; here the renderers of the parent namespace serve.</summary>
    public static class FastRenderersInfo
    {
    }
}
