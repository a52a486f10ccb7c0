// Stand-in for the Android renderers (Xamarin.Forms.Platform.Android): the device screen as text. It shows the
// current page (popups, modal stack, MainPage), numbers every visible element, and keeps Appearing/Disappearing,
// alerts, action sheets and prompts as a real screen would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>A view of a stand-in package that shows itself as text on the screen.</summary>
    public interface IScreenText
    {
        string ScreenText { get; }
    }

    /// <summary>A view of a stand-in package that the console's <c>toggle N</c> switches.</summary>
    public interface IScreenToggle
    {
        void Toggle();
    }

    /// <summary>A view that takes a picture file from the console (<c>scan FILE</c>).</summary>
    public interface IScreenPictureTarget
    {
        void TakePicture(string file);
    }

    /// <summary>The device screen as text, and the state behind it.</summary>
    public static partial class TextScreen
    {
        /// <summary>One numbered thing on the screen.</summary>
        sealed class Shown
        {
            public Element Element;
            public object Item;
            public int Group;
            public int Index;
        }

        static Application app;
        static PlatformNavigation navigation;
        static Page lastMainPage;
        static readonly List<Page> popups = new List<Page>();
        static readonly List<object> dialogs = new List<object>();
        static List<Page> shownPages = new List<Page>();
        static readonly List<Shown> shown = new List<Shown>();
        static readonly List<Page> tabs = new List<Page>();
        static readonly List<string> notices = new List<string>();
        static string lastPrinted;
        static readonly object Subscriber = new object();

        /// <summary>Where the screen and the answers go.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>Whether the screen prints itself after each change (the console sets it).</summary>
        public static bool AutoPrint { get; set; }

        public static bool QuitRequested { get; private set; }

        public static global::Android.App.Activity Activity { get; private set; }

        /// <summary>The popup layer, bottom first (Rg.Plugins.Popup stand-in).</summary>
        public static IReadOnlyList<Page> Popups => popups;

        /// <summary>Closes a popup the way its package does (set by the popup stand-in); used by <c>back</c>.</summary>
        public static Action<Page> PopupCloser { get; set; }

        /// <summary>The latest picture handed over with <c>gallery FILE</c>; taken by the media picker stand-ins.</summary>
        public static event Action<string> GalleryPicture;

        public static void Attach(Application application, global::Android.App.Activity activity)
        {
            app = application;
            Activity = activity;
            navigation = new PlatformNavigation();
            application.NavigationProxy.Inner = navigation;
            lastMainPage = application.MainPage;
            popups.Clear();
            dialogs.Clear();
            shownPages.Clear();
            QuitRequested = false;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (p, a) => AddDialog(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (p, a) => AddDialog(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (p, a) => AddDialog(a));
            UiThread.Idle -= OnIdle;
            UiThread.Idle += OnIdle;
            GalleryPicture -= global::Android.App.PictureApps.Hand;
            GalleryPicture += global::Android.App.PictureApps.Hand;
            global::Android.App.DeviceApps.Show = Notice;
            application.DescendantAdded -= OnDescendantAdded;
            application.DescendantAdded += OnDescendantAdded;
            Changed();
        }

        static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            HookPickers(e.Element);
        }

        /// <summary>The pickers and time pickers in an element open their dialog when focused (see OpenPicker).</summary>
        static void HookPickers(Element element)
        {
            // Only Picker and TimePicker are hooked, so focusing a DatePicker opens no dialog
            // here. The Xamarin.Forms Android date picker renderer does show its date dialog when
            // focus is requested.
            if (element is Picker || element is TimePicker)
            {
                ((VisualElement)element).FocusChangeRequested -= OpenPicker;
                ((VisualElement)element).FocusChangeRequested += OpenPicker;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                HookPickers(child);
            }
        }

        /// <summary>The dialog a focused time picker opens, answered with <c>alert 1 HH:MM</c>.</summary>
        sealed class TimeDialog : PromptArguments
        {
            /// <summary>
            /// Here the time is answered as typed text in a prompt. The Android time picker
            /// renderer instead opens a TimePickerDialog, a clock or spinner without a text field.
            /// </summary>
            public TimeDialog(TimeSpan time) : base("Time", null, "OK", "Cancel", "HH:MM", initialValue: time.ToString(@"hh\:mm")) { }
        }

        /// <summary>A time typed as H:MM or HH:MM, or null.</summary>
        static TimeSpan? ParseTime(string text)
        {
            return TimeSpan.TryParseExact(text ?? string.Empty, @"h\:mm", System.Globalization.CultureInfo.InvariantCulture, out var time) ? time : (TimeSpan?)null;
        }

        /// <summary>
        /// As Android's picker renderers do, a focus request (even on a hidden picker) opens the
        /// picker's dialog (a list, or a time dialog for a time picker); a choice sets the index or
        /// the time, and closing the dialog takes the focus away.
        /// </summary>
        static void OpenPicker(object sender, VisualElement.FocusRequestArgs e)
        {
            var view = (VisualElement)sender;
            if (!e.Focus) return;
            e.Result = true;
            view.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var picker = view as Picker;
            var timePicker = view as TimePicker;
            var sheet = picker == null ? null : new ActionSheetArguments(picker.Title, "Cancel", null, picker.Items.ToList());
            var time = timePicker == null ? null : new TimeDialog(timePicker.Time);
            (sheet?.Result ?? time.Result).Task.ContinueWith(t => UiThread.Post(() =>
            {
                var index = picker?.Items.IndexOf(t.Result) ?? -1;
                if (index >= 0) picker.SelectedIndex = index;
                if (timePicker != null && ParseTime(t.Result) is TimeSpan chosen) timePicker.SetValueFromRenderer(TimePicker.TimeProperty, chosen);
                view.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }));
            AddDialog((object)sheet ?? time);
        }

        static void AddDialog(object dialog)
        {
            UiThread.Post(() => dialogs.Add(dialog));
        }

        /// <summary>Asks for a refresh of the screen at the next idle moment of the UI thread.</summary>
        public static void Changed()
        {
            UiThread.Post(() => { });
        }

        /// <summary>A one-line message of the device (an opened link, a toast) shown with the next screen.</summary>
        public static void Notice(string text)
        {
            UiThread.Post(() => notices.Add(text));
        }

        public static void Quit()
        {
            QuitRequested = true;
            Changed();
        }

        public static void PushPopup(Page page)
        {
            page.Parent = app;
            popups.Add(page);
            Changed();
        }

        public static void RemovePopup(Page page)
        {
            popups.Remove(page);
            Changed();
        }

        /// <summary>The page the user sees: top popup, else top modal page, else MainPage's current page.</summary>
        public static Page CurrentPage => shownPages.LastOrDefault();

        static void OnIdle()
        {
            UpdatePages();
            if (AutoPrint)
            {
                var text = Render();
                if (text != lastPrinted)
                {
                    Out.Write(text);
                    Out.Flush();
                    lastPrinted = text;
                }
            }
        }

        /// <summary>Sends Disappearing to pages no longer shown and Appearing to newly shown ones.</summary>
        static void UpdatePages()
        {
            if (app == null)
            {
                return;
            }
            if (app.MainPage != lastMainPage)
            {
                lastMainPage = app.MainPage;
                navigation.ClearModals();
            }
            var now = new List<Page>();
            Expand(navigation.ModalStack.LastOrDefault() ?? app.MainPage, now);
            foreach (var popup in popups)
            {
                Expand(popup, now);
            }
            var gone = shownPages.Where(p => !now.Contains(p)).Reverse().ToList();
            var come = now.Where(p => !shownPages.Contains(p)).ToList();
            shownPages = now;
            if (gone.Count + come.Count > 0)
            {
                // Appearing handlers may change the pages again: look once more at the next idle moment.
                Changed();
            }
            foreach (var page in gone)
            {
                page.SendDisappearing();
                ShowNative(page, false);
            }
            foreach (var page in come)
            {
                // A renderer marks its page platform-enabled; until then Forms holds back the page's dialogs.
                page.IsPlatformEnabled = true;
                // A page set as MainPage raises no DescendantAdded for what it holds.
                HookPickers(page);
                page.SendAppearing();
                // Laid out at the screen's size, as the platform does, so size-driven pages build their content.
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                ShowNative(page, true);
            }
        }

        /// <summary>A page with an exported renderer gets it, laid out on the screen and told when its window shows or goes.</summary>
        static void ShowNative(Page page, bool visible)
        {
            // A page whose type has no exported renderer gets no native view here. On Android,
            // every page is given a renderer, a default page renderer when none is exported.
            if (Activity == null || Platform.RendererType(page.GetType()) == null)
            {
                return;
            }
            try
            {
                var renderer = Platform.GetRenderer(page) ?? Platform.CreateRendererWithContext(page, Activity);
                if (visible)
                {
                    page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                    renderer.Tracker.UpdateLayout();
                }
                renderer.View.DispatchWindowVisibilityChanged(visible ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone);
            }
            catch (Exception e)
            {
                notices.Add("renderer of " + page.GetType().Name + " failed: " + e.Message);
            }
        }

        static void Expand(Page page, List<Page> into)
        {
            if (page == null)
            {
                return;
            }
            into.Add(page);
            switch (page)
            {
                case NavigationPage nav: Expand(nav.CurrentPage, into); break;
                case FlyoutPage flyout: if (flyout.IsPresented) Expand(flyout.Flyout, into); Expand(flyout.Detail, into); break;
                case IPageContainer<Page> container: Expand(container.CurrentPage, into); break;
            }
        }

        /// <summary>The screen as text; numbers every element it shows.</summary>
        public static string Render()
        {
            shown.Clear();
            tabs.Clear();
            var text = new StringBuilder();
            var line = new string('=', 64);
            text.AppendLine(line);
            var page = CurrentPage;
            if (RenderActivity(text))
            {
                // The activity in front covers the app's page.
            }
            else if (page == null)
            {
                text.AppendLine(" (no page)");
            }
            else
            {
                var kind = popups.Contains(page) ? "popup" : navigation.ModalStack.Contains(page) ? "modal page" : "page";
                var type = page.GetType().Name.Split('`')[0];
                text.AppendLine(" " + (string.IsNullOrEmpty(page.Title) ? type : page.Title) + "   (" + kind + " " + type + ")");
                var nav = shownPages.OfType<NavigationPage>().LastOrDefault();
                if (nav != null && nav.Navigation.NavigationStack.Count > 1 && NavigationPage.GetHasBackButton(nav.CurrentPage))
                {
                    text.AppendLine(" <- back (" + (nav.Navigation.NavigationStack.Count - 1) + " below)");
                }
                var toolbar = shownPages.Where(p => !popups.Contains(p)).SelectMany(p => p.ToolbarItems).ToList();
                if (toolbar.Count > 0)
                {
                    text.AppendLine(" toolbar: " + string.Join("  ", toolbar.Select(t => Number(t) + " " + (t.Text ?? SourceText(t.IconImageSource)))));
                }
                var tabbed = shownPages.OfType<TabbedPage>().LastOrDefault();
                if (tabbed != null)
                {
                    tabs.AddRange(tabbed.Children);
                    text.AppendLine(" tabs: " + string.Join("  ", tabs.Select((t, i) => "(" + (i + 1) + ") " + (t.Title ?? t.GetType().Name) + (t == tabbed.CurrentPage ? "*" : ""))));
                }
                if (page.IsBusy)
                {
                    text.AppendLine(" (busy)");
                }
                text.AppendLine(new string('-', 64));
                Walk(page, 1, text);
                WalkRendererMedia(page, text);
            }
            // Only the oldest waiting dialog is drawn. On Android, each Forms alert, action sheet
            // and prompt opens its own dialog at once, with the newest one over the others.
            foreach (var dialog in dialogs.Take(1))
            {
                text.AppendLine(new string('-', 64));
                DescribeDialog(dialog, text);
            }
            foreach (var native in global::Android.App.Dialog.Showing)
            {
                var alert = native as global::Android.App.AlertDialog;
                text.AppendLine(" (android dialog: " + (alert == null ? native.GetType().Name : alert.Title + " - " + alert.Message) + ")");
                if (alert == null && native.ContentView != null)
                {
                    DescribeNative(native.ContentView, text, 2);
                }
                if (alert != null)
                {
                    var buttons = alert.Buttons.OrderByDescending(b => b.Key).Select((b, i) => "alert " + (i + 1) + " = " + b.Value);
                    text.AppendLine(" answer: " + string.Join(", ", buttons));
                }
            }
            if (global::Android.App.PictureApps.Waiting != null)
            {
                text.AppendLine(" (device: the " + global::Android.App.PictureApps.Waiting + " is open: hand a picture with gallery FILE, back cancels)");
            }
            foreach (var notice in notices)
            {
                text.AppendLine(" (device: " + notice.Replace("\n", "\n   ") + ")");
            }
            notices.Clear();
            text.AppendLine(line);
            return text.ToString();
        }

        /// <summary>The texts and images of a native dialog's views (e.g. a bottom sheet's list rows).</summary>
        static void DescribeNative(global::Android.Views.View view, StringBuilder text, int depth)
        {
            var pad = new string(' ', depth);
            if (view is global::Android.Widget.TextView label && !string.IsNullOrEmpty(label.Text))
                text.AppendLine(pad + label.Text);
            if (view is global::Android.Widget.ImageView image && !string.IsNullOrEmpty(image.ImageSource))
                text.AppendLine(pad + "Image " + image.ImageSource);
            if (view is global::Android.Views.ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    DescribeNative(group.GetChildAt(i), text, depth + 1);
        }

        static string Number(Element element, object item = null, int group = 0, int index = 0)
        {
            shown.Add(new Shown { Element = element, Item = item, Group = group, Index = index });
            return "[" + shown.Count + "]";
        }

        static void Add(StringBuilder text, int depth, Element element, string what, object item = null, int group = 0, int index = 0)
        {
            var pad = new string(' ', 1 + 2 * Math.Min(depth, 8));
            text.Append(pad).Append(Number(element, item, group, index)).Append(' ');
            text.AppendLine((what ?? string.Empty).Replace("\r", string.Empty).Replace("\n", "\n" + pad + "    "));
        }

        /// <summary>Shows an element and what it contains.</summary>
        static void Walk(Element element, int depth, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var off = element is VisualElement v && !v.IsEnabled ? " (disabled)" : string.Empty;
            switch (element)
            {
                case IScreenText custom:
                    Add(text, depth, element, custom.ScreenText);
                    break;
                case Label label:
                    var labelText = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(labelText)) Add(text, depth, element, labelText);
                    break;
                case Button button:
                    Add(text, depth, element, "[ " + (button.Text ?? SourceText(button.ImageSource)) + " ]" + off);
                    break;
                case ImageButton imageButton:
                    Add(text, depth, element, "[ image " + SourceText(imageButton.Source) + " ]" + off);
                    break;
                case Entry entry:
                    Add(text, depth, element, "Entry (" + entry.Placeholder + "): \"" + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "\"" + off);
                    break;
                case Editor editor:
                    Add(text, depth, element, "Editor (" + editor.Placeholder + "): \"" + editor.Text + "\"" + off);
                    break;
                case SearchBar search:
                    Add(text, depth, element, "Search (" + search.Placeholder + "): \"" + search.Text + "\"" + off);
                    break;
                case Switch toggle:
                    Add(text, depth, element, "Switch: " + (toggle.IsToggled ? "on" : "off") + off);
                    break;
                case CheckBox check:
                    Add(text, depth, element, (check.IsChecked ? "[x]" : "[ ]") + off);
                    break;
                case Picker picker:
                    Add(text, depth, element, "Picker (" + picker.Title + "): " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-")
                        + "   options: " + string.Join(" | ", picker.Items.Select((t, i) => i + " " + t)) + off);
                    break;
                case DatePicker date:
                    Add(text, depth, element, "Date: " + date.Date.ToString("yyyy-MM-dd") + off);
                    break;
                case TimePicker time:
                    Add(text, depth, element, "Time: " + time.Time.ToString(@"hh\:mm") + off);
                    break;
                case Slider slider:
                    Add(text, depth, element, "Slider: " + slider.Value + " (" + slider.Minimum + ".." + slider.Maximum + ")" + off);
                    break;
                case Stepper stepper:
                    Add(text, depth, element, "Stepper: " + stepper.Value + off);
                    break;
                case ProgressBar progress:
                    Add(text, depth, element, "Progress: " + Math.Round(progress.Progress * 100) + "%");
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning) Add(text, depth, element, "(working...)");
                    break;
                case Image image:
                    if (image.Source != null) Add(text, depth, element, "Image " + SourceText(image.Source));
                    break;
                case WebView web:
                    Add(text, depth, element, "Web " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource html ? "html, " + (html.Html?.Length ?? 0) + " chars" : "-"));
                    break;
                case ListView list:
                    WalkList(list, depth, text);
                    break;
                case TableView table:
                    WalkTable(table, depth, text);
                    break;
                case ItemsView items:
                    WalkItems(items, depth, text);
                    break;
                case Cell cell when !(cell is ViewCell):
                    Add(text, depth, element, CellText(cell));
                    break;
                case ViewCell viewCell:
                    Walk(viewCell.View, depth, text);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                    {
                        Walk(child, depth, text);
                    }
                    break;
            }
        }

        static void WalkList(ListView list, int depth, StringBuilder text)
        {
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.Header is View header) Walk(header, depth, text);
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group.HeaderContent != null) Walk(group.HeaderContent, depth, text);
                    for (var i = 0; i < group.Count; i++)
                    {
                        WalkCell(list, group[i], g, i, depth + 1, text);
                    }
                }
            }
            else
            {
                for (var i = 0; i < templated.Count; i++)
                {
                    WalkCell(list, templated[i], 0, i, depth + 1, text);
                }
            }
            if (list.Footer is View footer) Walk(footer, depth, text);
        }

        static void WalkCell(Element owner, Cell cell, int group, int index, int depth, StringBuilder text)
        {
            if (cell is ViewCell viewCell)
            {
                Add(text, depth, owner, "*", cell, group, index);
                Walk(viewCell.View, depth + 1, text);
                return;
            }
            Add(text, depth, owner, CellText(cell), cell, group, index);
        }

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell: return textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? string.Empty : " - " + textCell.Detail);
                case SwitchCell switchCell: return switchCell.Text + ": " + (switchCell.On ? "on" : "off");
                case EntryCell entryCell: return entryCell.Label + " (" + entryCell.Placeholder + "): \"" + entryCell.Text + "\"";
                default: return cell?.ToString();
            }
        }

        static void WalkTable(TableView table, int depth, StringBuilder text)
        {
            var model = ((ITableViewController)table).Model;
            for (var s = 0; s < model.GetSectionCount(); s++)
            {
                var title = model.GetSectionTitle(s);
                if (!string.IsNullOrEmpty(title)) text.AppendLine(new string(' ', 1 + 2 * depth) + "-- " + title + " --");
                for (var r = 0; r < model.GetRowCount(s); r++)
                {
                    WalkCell(table, model.GetCell(s, r), s, r, depth, text);
                }
            }
        }

        /// <summary>CollectionView and CarouselView: each item through its template, numbered as an item.</summary>
        static void WalkItems(ItemsView items, int depth, StringBuilder text)
        {
            // Here the empty view shows only when ItemsSource is null. The Android CollectionView
            // renderer also shows it when the source is set but holds no items.
            if (items.ItemsSource == null)
            {
                if (items.EmptyView is View empty) Walk(empty, depth, text);
                else if (items.EmptyView != null) Add(text, depth, items, items.EmptyView.ToString());
                return;
            }
            var selectable = items as SelectableItemsView;
            var index = 0;
            // Every item is built from its template on each render, flat, with IsGrouped and any
            // header or footer left out. The Android CollectionView renderer creates views only
            // for items in view and recycles them. It also shows headers, footers and group
            // headers.
            foreach (var item in items.ItemsSource)
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                var selected = selectable != null && (Equals(selectable.SelectedItem, item) || (selectable.SelectedItems?.Contains(item) ?? false)) ? " (selected)" : string.Empty;
                if (template?.CreateContent() is View view)
                {
                    view.BindingContext = item;
                    view.Parent = items;
                    Add(text, depth, items, "*" + selected, item, 0, index);
                    Walk(view, depth + 1, text);
                }
                else
                {
                    Add(text, depth, items, item + selected, item, 0, index);
                }
                index++;
            }
        }

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case null: return string.Empty;
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return "icon " + font.Glyph;
                case StreamImageSource _: return "(picture data)";
                default: return source.ToString();
            }
        }

        static void DescribeDialog(object dialog, StringBuilder text)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    text.AppendLine(" ALERT: " + alert.Title);
                    if (!string.IsNullOrEmpty(alert.Message)) text.AppendLine(" " + alert.Message.Replace("\n", "\n "));
                    text.AppendLine(" answer: " + string.Join("  ", DialogButtons(dialog).Select((b, i) => "alert " + (i + 1) + " = " + b)) + "   (yes/no)");
                    break;
                case ActionSheetArguments sheet:
                    text.AppendLine(" CHOOSE: " + sheet.Title);
                    text.AppendLine(" answer: " + string.Join("  ", DialogButtons(dialog).Select((b, i) => "alert " + (i + 1) + " = " + b)));
                    break;
                case TimeDialog time:
                    text.AppendLine(" TIME: " + time.InitialValue);
                    text.AppendLine(" answer: alert 1 HH:MM = OK   alert 2 = Cancel");
                    break;
                case PromptArguments prompt:
                    text.AppendLine(" PROMPT: " + prompt.Title);
                    if (!string.IsNullOrEmpty(prompt.Message)) text.AppendLine(" " + prompt.Message);
                    text.AppendLine(" answer: alert 1 <text> = " + prompt.Accept + "   alert 2 = " + prompt.Cancel + "   (" + prompt.Placeholder + ")");
                    break;
            }
        }

        static List<string> DialogButtons(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToList();
                case ActionSheetArguments sheet:
                    return new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Cancel }).Where(b => b != null).ToList();
                case PromptArguments prompt:
                    return new List<string> { prompt.Accept, prompt.Cancel };
            }
            return new List<string>();
        }
    }
}
