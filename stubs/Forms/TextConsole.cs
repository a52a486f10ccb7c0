// Stand-in for the user's fingers on the Android screen (Xamarin.Forms.Platform.Android): typed commands that tap,
// type, toggle, pick, go back and answer dialogs on the text screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static partial class TextScreen
    {
        /// <summary>How long the UI must be quiet before the next typed command runs.</summary>
        public static TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(400);

        const string Help = "commands: s|screen, tap N, type N TEXT, toggle N, pick N INDEX, tab N, back, alert N [TEXT|HH:MM], yes, no,\n"
            + "          scan FILE, gallery FILE, notifications [tap ID], wait [SEC], quit, help";

        /// <summary>Reads commands line by line (typed or piped) and runs them on the UI thread until quit or end of input.</summary>
        public static void RunConsole(TextReader input)
        {
            AutoPrint = true;
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string read;
                while ((read = input.ReadLine()) != null)
                {
                    lines.Add(read);
                    Changed();
                }
                lines.CompleteAdding();
                Changed();
            }) { IsBackground = true };
            reader.Start();
            Changed();
            while (!QuitRequested)
            {
                UiThread.Run(() => QuitRequested || ((lines.Count > 0 || lines.IsCompleted) && UiThread.QuietFor(Settle)), Timeout.InfiniteTimeSpan);
                if (QuitRequested || !lines.TryTake(out var line))
                {
                    break;
                }
                if (Console.IsInputRedirected && input == Console.In)
                {
                    Out.WriteLine("> " + line);
                }
                var answer = Execute(line);
                if (!string.IsNullOrEmpty(answer))
                {
                    Out.WriteLine(answer);
                }
                Changed();
            }
        }

        /// <summary>Set by the device: closes an activity that is in front of the Forms one (true when it did).</summary>
        public static Func<bool> BeforeBack { get; set; }

        /// <summary>Runs one command, lets the UI settle, and returns the answer followed by the screen (for tests).</summary>
        public static string Command(string line)
        {
            var answer = line == null ? null : Execute(line);
            Changed();
            UiThread.RunUntilQuiet(Settle, TimeSpan.FromSeconds(30));
            return (string.IsNullOrEmpty(answer) ? string.Empty : answer + Environment.NewLine) + Render();
        }

        /// <summary>Runs one console command on the UI thread; returns a short answer (empty when the screen says it all).</summary>
        public static string Execute(string line)
        {
            var parts = (line ?? string.Empty).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            var verb = parts[0].ToLowerInvariant();
            var rest = line.Trim().Substring(parts[0].Length).Trim();
            int.TryParse(parts.Length > 1 ? parts[1] : null, out var n);
            var argument = parts.Length > 2 ? parts[2] : null;
            try
            {
                switch (verb)
                {
                    case "s":
                    case "screen":
                        lastPrinted = Render();
                        return lastPrinted.TrimEnd();
                    case "help":
                    case "?":
                        return Help;
                    case "quit":
                    case "exit":
                        Quit();
                        return "bye";
                    case "wait":
                        var seconds = double.TryParse(parts.Length > 1 ? parts[1] : "1", NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 1;
                        UiThread.Run(() => QuitRequested, TimeSpan.FromSeconds(seconds));
                        return null;
                    case "back":
                        // The back key closes a dialog window (e.g. a bottom sheet) first.
                        var window = global::Android.App.Dialog.Showing.LastOrDefault(d => !(d is global::Android.App.AlertDialog));
                        if (window != null) return Do(window.Cancel);
                        return Activity is FormsAppCompatActivity activity ? Do(activity.OnBackPressed) : Back() ? null : "nothing to go back to";
                    case "yes":
                        return Answer(1, null);
                    case "no":
                        return Answer(dialogs.Count > 0 ? DialogButtons(dialogs[0]).Count : 0, null);
                    case "alert":
                        return Answer(n, argument);
                    case "tab":
                        if (n < 1 || n > tabs.Count) return "no tab " + parts.ElementAtOrDefault(1);
                        ((TabbedPage)tabs[n - 1].Parent).CurrentPage = tabs[n - 1];
                        return null;
                    case "scan":
                        var target = shown.Select(x => x.Element).OfType<IScreenPictureTarget>().FirstOrDefault();
                        if (target == null) return "no scanner on this screen";
                        if (!File.Exists(rest)) return "no such file: " + rest;
                        target.TakePicture(Path.GetFullPath(rest));
                        return null;
                    case "gallery":
                        if (!File.Exists(rest)) return "no such file: " + rest;
                        GalleryPicture?.Invoke(Path.GetFullPath(rest));
                        return "gallery: " + Path.GetFileName(rest) + " handed to the picker";
                    case "notifications":
                        if (parts.Length > 2 && parts[1] == "tap" && int.TryParse(parts[2], out var id))
                        {
                            global::Android.App.NotificationManager.Tap(id);
                            return null;
                        }
                        var shownNotifications = global::Android.App.NotificationManager.Shown;
                        // The scheduled alarms follow: what the app will notify later (e.g. the daily reminder).
                        var alarms = global::Android.App.AlarmManager.Scheduled.Select(a => " alarm " + a.TriggerAt.ToString("yyyy-MM-dd HH:mm")
                            + (a.IntervalMillis > 0 ? " every " + TimeSpan.FromMilliseconds(a.IntervalMillis) : string.Empty) + " (" + a.Operation.Intent.Component?.Name + ")");
                        return (shownNotifications.Count == 0 ? "no notifications" : string.Join(Environment.NewLine,
                            shownNotifications.Select(x => " #" + x.Key + " " + x.Value.Title + ": " + (x.Value.BigText ?? x.Value.Text))))
                            + string.Concat(alarms.Select(a => Environment.NewLine + a));
                    case "tap":
                    case "type":
                    case "toggle":
                    case "pick":
                        if (dialogs.Count > 0) return "answer the dialog first (alert N, yes, no)";
                        if (verb == "tap" && FrontActivity != null) return TapNative(n);
                        if (n < 1 || n > shown.Count) return "no element " + parts.ElementAtOrDefault(1) + " on the screen (try s)";
                        var target2 = shown[n - 1];
                        return verb == "tap" ? Tap(target2) : verb == "type" ? Type(target2, argument ?? string.Empty) : verb == "toggle" ? Toggle(target2) : Pick(target2, argument);
                    default:
                        return "unknown command: " + parts[0] + "; try help";
                }
            }
            catch (Exception e)
            {
                return "error: " + e.GetBaseException().Message;
            }
        }

        static string Do(Action action)
        {
            action();
            return null;
        }

        static string Answer(int number, string text)
        {
            if (dialogs.Count == 0) return AnswerNative(number);
            var dialog = dialogs[0];
            var buttons = DialogButtons(dialog);
            if (number < 1 || number > buttons.Count) return "choose alert 1.." + buttons.Count;
            if (dialog is TimeDialog && number == 1 && text != null && ParseTime(text) == null) return "not a time: " + text + " (alert 1 HH:MM, 00:00..23:59)";
            dialogs.RemoveAt(0);
            switch (dialog)
            {
                case AlertArguments alert: alert.SetResult(number == 1 && alert.Accept != null); break;
                case ActionSheetArguments sheet: sheet.SetResult(buttons[number - 1]); break;
                case PromptArguments prompt: prompt.SetResult(number == 1 ? text ?? prompt.InitialValue ?? string.Empty : null); break;
            }
            Changed();
            return null;
        }

        /// <summary>Taps button N (positive, negative, neutral, as listed) of an open Android alert.</summary>
        static string AnswerNative(int number)
        {
            var alert = global::Android.App.Dialog.Showing.OfType<global::Android.App.AlertDialog>().FirstOrDefault();
            if (alert == null) return "no dialog open";
            var which = alert.Buttons.Keys.OrderByDescending(k => k).ToList();
            if (number < 1 || number > which.Count) return "choose alert 1.." + which.Count;
            alert.Click(which[number - 1]);
            Changed();
            return null;
        }

        /// <summary>The hardware back key: top popup, then top modal page, then the current page's own handling.</summary>
        public static bool Back()
        {
            if (global::Android.App.PictureApps.Cancel() || BackNative())
            {
                return true;
            }
            if (BeforeBack != null && BeforeBack())
            {
                return true;
            }
            var popup = popups.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed()) (PopupCloser ?? RemovePopup)(popup);
                return true;
            }
            var modal = navigation?.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) app.MainPage.Navigation.PopModalAsync();
                return true;
            }
            return app?.MainPage?.SendBackButtonPressed() ?? false;
        }

        static string Tap(Shown target)
        {
            if (target.Item != null && TapItem(target)) return null;
            for (Element element = target.Element; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled) return "disabled";
                switch (element)
                {
                    case Button button:
                        ((IButtonController)button).SendPressed();
                        ((IButtonController)button).SendReleased();
                        ((IButtonController)button).SendClicked();
                        return null;
                    case ImageButton imageButton:
                        ((IButtonController)imageButton).SendPressed();
                        ((IButtonController)imageButton).SendReleased();
                        ((IButtonController)imageButton).SendClicked();
                        return null;
                    case MenuItem item:
                        ((IMenuItemController)item).Activate();
                        return null;
                    case Switch _:
                    case CheckBox _:
                    case IScreenToggle _:
                        return Toggle(target);
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        {
                            gesture.SendTapped(view);
                        }
                        return null;
                    case Cell cell when cell.Parent is ListView || cell.Parent is TableView:
                        var row = shown.FirstOrDefault(x => x.Item == cell);
                        if (row != null && TapItem(row)) return null;
                        break;
                    case ItemsView items when element != target.Element:
                        var owner = shown.FirstOrDefault(x => x.Element == items && x.Item != null && Equals(x.Item, ChildContext(target.Element, items)));
                        if (owner != null && TapItem(owner)) return null;
                        break;
                }
            }
            // A tap on an Entry or Editor does not focus it here as it would on Android, so no
            // keyboard opens; text goes in only through the type command.
            return target.Element is Entry || target.Element is Editor ? "use: type N TEXT" : "nothing happens";
        }

        static object ChildContext(Element element, Element ancestor)
        {
            while (element != null && element.Parent != ancestor) element = element.Parent;
            return element?.BindingContext;
        }

        static bool TapItem(Shown target)
        {
            switch (target.Element)
            {
                case ListView list:
                    if (list.IsGroupingEnabled) list.NotifyRowTapped(target.Group, target.Index, (Cell)target.Item);
                    else list.NotifyRowTapped(target.Index, (Cell)target.Item);
                    return true;
                case TableView table:
                    ((ITableViewController)table).Model.RowSelected(target.Group, target.Index);
                    return true;
                case SelectableItemsView items when items.SelectionMode == SelectionMode.Single:
                    items.SelectedItem = target.Item;
                    return true;
                case SelectableItemsView items when items.SelectionMode == SelectionMode.Multiple:
                    if (!items.SelectedItems.Remove(target.Item)) items.SelectedItems.Add(target.Item);
                    return true;
            }
            return false;
        }

        static string Type(Shown target, string text)
        {
            switch (target.Element)
            {
                // The whole text is set at once, so TextChanged fires once rather than once per
                // keystroke as on Android, and Completed follows as if the return key had been
                // pressed.
                case Entry entry: entry.Text = text; entry.SendCompleted(); break;
                case Editor editor: editor.Text = text; break;
                // As with Entry, the search text arrives in one assignment, followed by the search
                // button press that a user would make on the keyboard.
                case SearchBar search: search.Text = text; ((ISearchBarController)search).OnSearchButtonPressed(); break;
                case DatePicker date: date.Date = DateTime.Parse(text, CultureInfo.InvariantCulture); break;
                case TimePicker time: time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture); break;
                case Slider slider: slider.Value = double.Parse(text, CultureInfo.InvariantCulture); break;
                case Stepper stepper: stepper.Value = double.Parse(text, CultureInfo.InvariantCulture); break;
                default:
                    if (target.Item is EntryCell cell) { cell.Text = text; break; }
                    return "cannot type into element " + (shown.IndexOf(target) + 1);
            }
            return null;
        }

        static string Toggle(Shown target)
        {
            switch (target.Element)
            {
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
                case CheckBox check: check.IsChecked = !check.IsChecked; break;
                case IScreenToggle custom: custom.Toggle(); break;
                default:
                    if (target.Item is SwitchCell cell) { cell.On = !cell.On; break; }
                    return "cannot toggle element " + (shown.IndexOf(target) + 1);
            }
            return null;
        }

        static string Pick(Shown target, string argument)
        {
            if (!(target.Element is Picker picker)) return "element " + (shown.IndexOf(target) + 1) + " is not a picker";
            if (!int.TryParse(argument, out var index) || index < 0 || index >= picker.Items.Count) return "choose an index 0.." + (picker.Items.Count - 1);
            // The index is set directly, without the selection dialog that Android opens for a
            // Picker.
            picker.SelectedIndex = index;
            return null;
        }
    }
}
