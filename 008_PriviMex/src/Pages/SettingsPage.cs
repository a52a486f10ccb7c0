/*
 * Builds a settings screen as one table section of tappable rows, each passing its tap to a
 * command or method of a SettingsViewModel that works with a LocalSettingsService. The reminder
 * row holds a switch two-way bound to SwitchReminder, and its detail text follows TextAlarm;
 * tapping the row focuses a hidden TimePicker two-way bound to ReminderTime. The "what's new" row
 * fills a bottom sheet, obtained from DependencyService, with WhatsNew items and shows it. The
 * table and the time picker share the same full-size area of a RelativeLayout.
 */
using System;
using PriviMex.ViewModels;
using Xamarin.Forms;
using PriviMex.SettingsService;
using PriviMex.Views;
using PriviMex.Util;
using PriviMex.Services;

namespace PriviMex.Pages
{
    public class SettingsPage : BasePage
    {
        /// <summary>
        /// Casts BindingContext on every read; the constructor relies on it after BindingContext is
        /// set.
        /// </summary>
        SettingsViewModel ViewModel => BindingContext as SettingsViewModel;

        /// <summary>
        /// Plain file names, turned into a platform-specific path by
        /// MediaService.ResolveOSImagePath when each cell is made.
        /// </summary>
        const string InfoImagePath = "ic_info.png";
        const string PrivacyImagePath = "ic_privacy.png";
        const string ReviewImagePath = "ic_star_small.png";
        const string BugImagePath = "ic_bug.png";
        const string AlarmImagePath = "ic_alarm_clock.png";
        const string VrVideoImagePath = "ic_virtual_reality.png";
        const string WhatsNewImagePath = "ic_news.png";
        const string FucilaDbImagePath = "ic_cancel.png";

        const string AlarmCellTitle = "Ricordami di fare i quiz";
        const string InfoCellTitle = "Informazioni";
        const string PrivacyCellTitle = "Privacy";
        const string ReviewCellTitle = "Recensione";
        const string WriteCellTitle = "Scrivici";
        const string VrVideoCellTitle = "Realtà virtuale";
        const string WhatsNewCellTitle = "Cosa c'è di nuovo";
        const string FucilaDbCellTitle = "Fucila DB";

        const string InfoCellDetail = "Informazioni sull'applicazione";
        const string PrivacyCellDetail = "Informativa sulla privacy";
        const string ReviewCellDetail = "Valuta DRAVOFEN QuizApp";
        const string WriteCellDetail = "Segnala un problema o un suggerimento";
        const string VrVideoCellDetail = "Impostazioni video a 360°";
        const string WhatsNewCellDetail = "Scopri le novità di DRAVOFEN QuizApp";
        const string FucilaDbCellDetail = "I'm back!";

        public SettingsPage()
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);

            var settingsService = new LocalSettingsService();

            // Must come before the bindings below and before ViewModel.TextAlarm is read for the
            // reminder cell, since ViewModel is null until then.
            BindingContext = new SettingsViewModel(Navigation, settingsService);

            this.SetBinding(Page.TitleProperty, nameof(ViewModel.Title));
            this.SetBinding(Page.IsBusyProperty, nameof(ViewModel.IsBusy));


            var tableView = new TableView
            {
                BackgroundColor = Color.WhiteSmoke,
                RowHeight = 60,
                Intent = TableIntent.Settings
            };

            var tableRoot = new TableRoot();

            var section = new TableSection();

            var infoCell = new SViewCell(
                MediaService.ResolveOSImagePath(InfoImagePath),
                InfoCellTitle,
                InfoCellDetail) { };

            infoCell.Tapped += OnInfoCell_Tapped;

            var privacyCell = new SViewCell(
                MediaService.ResolveOSImagePath(PrivacyImagePath),
                PrivacyCellTitle,
                PrivacyCellDetail) { };

            privacyCell.Tapped += OnPrivacyCell_Tapped;

            var reviewCell = new SViewCell(
                MediaService.ResolveOSImagePath(ReviewImagePath),
                ReviewCellTitle,
                ReviewCellDetail) { };

            reviewCell.Tapped += OnReviewCell_Tapped;

            var bugCell = new SViewCell(
                MediaService.ResolveOSImagePath(BugImagePath),
                WriteCellTitle,
                WriteCellDetail) { };

            bugCell.Tapped += OnBugCell_Tapped;

            // Stays invisible and is only focused from the reminder row's tap; "HHmm" is a 24-hour
            // hour and minute with no separator, so half past seven in the morning reads 0730.
            var alarmTimePicker = new TimePicker
            {
                IsVisible = false,
                Format = "HHmm"
            };

            alarmTimePicker.SetBinding(TimePicker.TimeProperty, nameof(ViewModel.ReminderTime), BindingMode.TwoWay);

            var alarmSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The switch reaches the view model twice: the two-way binding writes SwitchReminder,
            // and this handler passes the new value to OnAlarmSwitchToggled; a change of
            // SwitchReminder from the view model also raises Toggled and so calls the method.
            alarmSwitch.Toggled += OnAlarmSwitch_Toggled;

            alarmSwitch.SetBinding(Switch.IsToggledProperty, nameof(ViewModel.SwitchReminder), BindingMode.TwoWay);


            // ViewModel.TextAlarm gives the first detail text, and the binding set through Apply
            // keeps it current; Apply runs the lambda on the new cell and the result is used as
            // the cell.
            var alarmCell = new SSwitchViewCell(
                    MediaService.ResolveOSImagePath(AlarmImagePath),
                    AlarmCellTitle,
                    ViewModel.TextAlarm,
                    alarmSwitch)
                { }
                .Apply(viewCell => viewCell.SetBinding(SSwitchViewCell.DetailProperty, nameof(ViewModel.TextAlarm)));

            // Focusing the picker lets the user change ReminderTime, which flows back through its
            // two-way binding.
            alarmCell.Tapped += delegate { alarmTimePicker.Focus(); };

            var vrVideoCell = new SViewCell(
                MediaService.ResolveOSImagePath(VrVideoImagePath),
                VrVideoCellTitle,
                VrVideoCellDetail) { };

            vrVideoCell.Tapped += OnVrVideoCell_Tapped;

            var whatsNewCell = new SViewCell(
                    MediaService.ResolveOSImagePath(WhatsNewImagePath),
                    WhatsNewCellTitle,
                    WhatsNewCellDetail)
            { };

            // The order of these Add calls is the order of the rows on screen: info, privacy,
            // what's new, review, report, reminder, VR video.
            section.Add(infoCell);
            section.Add(privacyCell);

            section.Add(whatsNewCell);

            section.Add(reviewCell);
            section.Add(bugCell);
            section.Add(alarmCell);
            section.Add(vrVideoCell);

            // The root is assigned before its section is added; both refer to the same TableRoot
            // object, so the section still appears.
            tableView.Root = tableRoot;
            tableRoot.Add(section);

            whatsNewCell.Tapped += delegate
            {
                // The bottom sheet service is fetched anew on each tap, and its content is set
                // before Show.
                var bottomSheet = DependencyService.Get<Dependencies.IBottomSheet>();
                bottomSheet.SetContent(WhatsNew.Items());
                bottomSheet.Show();
            };

            var mainContent = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            }.Apply(relativeLayout =>
            {
                // Both children fill the whole parent; the picker, added second, sits above the
                // table but stays invisible.
                relativeLayout.Children.Add(tableView,
                    Constraint.RelativeToParent((parent) => { return parent.X; }),
                    Constraint.RelativeToParent((parent) => { return parent.Y; }),
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );

                relativeLayout.Children.Add(alarmTimePicker,
                    Constraint.RelativeToParent((parent) => { return parent.X; }),
                    Constraint.RelativeToParent((parent) => { return parent.Y; }),
                    Constraint.RelativeToParent((parent) => { return parent.Width; }),
                    Constraint.RelativeToParent((parent) => { return parent.Height; })
                );
            });

            Content = mainContent;
        }

        private void OnVrVideoCell_Tapped(object sender, EventArgs e)
        {
            ViewModel.OpenVrSettingsCommand.Execute(null);
        }

        private void OnBugCell_Tapped(object sender, EventArgs e)
        {
            ViewModel.OpenReportCommand.Execute(null);
        }

        private void OnReviewCell_Tapped(object sender, EventArgs e)
        {
            // Passes true as the command parameter, while the other rows pass null.
            ViewModel.OpenReviewCommand.Execute(true);
        }

        private void OnInfoCell_Tapped(object sender, EventArgs e)
        {
            ViewModel.OpenAppInfoCommand.Execute(null);
        }

        private void OnPrivacyCell_Tapped(object sender, EventArgs e)
        {
            ViewModel.ShowPrivacyCommand.Execute(null);
        }

        private void OnAlarmSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Gets the new switch state from the event arguments rather than from the bound
            // property.
            ViewModel.OnAlarmSwitchToggled(e.Value);
        }
    }
}
