/*
 * Shows the item at Position by building or reusing a view from a per-position cache and assigning
 * it to Content. Every input that can change what a position shows goes through Reload, which
 * empties the cache before showing the current item again: a new ItemsSource, a change inside an
 * observable collection, a new ItemTemplate or a new ScreenOrientation. A position change only
 * swaps Content and then raises PositionSelected. The EnumerableExtensions methods let the control
 * count and index any IEnumerable, not just lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace PriviMex.Views.CarouselView
{
    /// <summary>
    /// Carousel that shows one item of ItemsSource at a time, the one at Position. An item that is
    /// a DataTemplate or a View is shown as it is; any other item is shown through ItemTemplate
    /// with the item as binding context. The views made for each position are kept until the items
    /// or the screen orientation change.
    /// </summary>
    public class CarouselViewControl : ContentView
    {
        /// <summary>
        /// Changing the source moves the collection-changed subscription from the old source to the
        /// new one, then reloads.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).Reload());

        /// <summary>
        /// Two-way, so a position set here is written back to the bound source; the callback runs
        /// after the new value is stored, so ShowCurrentItem can read it through Position.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).OnPositionChanged((int)newValue));

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        public static readonly BindableProperty ShowIndicatorsProperty =
            BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty IsSwipeEnabledProperty =
            BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselViewControl), true);

        /// <summary>
        /// Views keyed by item position; an entry is valid only while the same item sits at that
        /// index, which is why every Reload clears the whole dictionary.
        /// </summary>
        private readonly Dictionary<int, View> _views = new Dictionary<int, View>();
        private EOrientationValue _screenOrientation;

        /// <summary>
        /// Raised every time the carousel settles on a position, NewValue being that position.
        /// </summary>
        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public bool IsSwipeEnabled
        {
            get => (bool)GetValue(IsSwipeEnabledProperty);
            set => SetValue(IsSwipeEnabledProperty, value);
        }

        /// <summary>
        /// A new orientation drops the views made so far, so the item templates build them again
        /// for the new layout.
        /// </summary>
        public EOrientationValue ScreenOrientation
        {
            get => _screenOrientation;
            set
            {
                // Setting the same orientation again returns here, so repeated orientation reports
                // keep the cached views.
                if (_screenOrientation == value)
                {
                    return;
                }
                _screenOrientation = value;
                Reload();
            }
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnItemsCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnItemsCollectionChanged;
            }
            Reload();
        }

        /// <summary>
        /// Any kind of change rebuilds from scratch, even an append after the current position,
        /// because an insert or remove shifts which item each cached index holds.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Reload();
        }

        private void OnPositionChanged(int position)
        {
            ShowCurrentItem();
            // Raised after Content is updated, including when the new position is out of range and
            // Content was set to null.
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = position });
        }

        private void Reload()
        {
            _views.Clear();
            ShowCurrentItem();
        }

        private void ShowCurrentItem()
        {
            var position = Position;
            var items = ItemsSource;

            // No source or an out-of-range position shows nothing rather than throwing; e.g.
            // Position 3 with three items clears Content. For a source that is not an ICollection,
            // GetCount walks the whole sequence on each call.
            if (items == null || position < 0 || position >= items.GetCount())
            {
                Content = null;
                return;
            }

            if (!_views.TryGetValue(position, out var view))
            {
                // A null from MakeItemView is cached too, so that position stays empty until the
                // next Reload.
                view = MakeItemView(items.GetItem(position));
                _views[position] = view;
            }
            Content = view;
        }

        private View MakeItemView(object item)
        {
            // A View item is returned as the same instance, so it keeps whatever BindingContext it
            // already had.
            if (item is View itemView)
            {
                return itemView;
            }
            if (item is DataTemplate itemTemplate)
            {
                return itemTemplate.CreateContent() as View;
            }

            var template = ItemTemplate;
            // The selector is asked per item, so items can use different templates; its result
            // replaces the selector for this item only.
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }
            if (template == null)
            {
                // With no template the item's ToString text is shown; a null item gives an empty
                // label.
                return new Label { Text = item?.ToString() };
            }

            var view = template.CreateContent() as View;
            if (view != null)
            {
                // A template whose content is not a View yields null, and no binding context is
                // set.
                view.BindingContext = item;
            }
            return view;
        }
    }

    /// <summary>
    /// The position the carousel settled on.
    /// </summary>
    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    /// <summary>
    /// Counting and indexing of the plain item sources a carousel is given.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static int GetCount(this IEnumerable source)
        {
            // ICollection gives the count directly; anything else is enumerated once to the end.
            if (source is ICollection collection)
            {
                return collection.Count;
            }

            int count = 0;
            var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
            {
                count++;
            }
            return count;
        }

        public static object GetItem(this IEnumerable source, int index)
        {
            if (source is IList list)
            {
                return list[index];
            }

            int i = 0;
            foreach (var item in source)
            {
                // Example: index 2 on a five-item sequence returns the third item; an index past
                // the end finishes the loop and returns null, while the IList path leaves range
                // handling to the list's indexer.
                if (i++ == index)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
