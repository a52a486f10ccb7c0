/*
 * Backs the settings page. The constructor reads the stored reminder time and on/off flag from the
 * injected settings service into bindable properties, then builds the reminder text and schedules
 * or cancels the notification to match. Later edits reach storage by two routes: a ReminderTime
 * change is caught by the view model's own PropertyChanged handler, while the on/off flag is
 * written only when the page calls OnAlarmSwitchToggled. Both routes rebuild the text and
 * notification from what is stored, so storage must be written first. The navigation commands are
 * created lazily and share IsBusy, so a tap while one is running is ignored.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using PriviMex.Pages;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using PriviMex.Droid.Notifications.DravofenNotification;
using PriviMex.Dependencies;
using PriviMex.Util.Alarm;
using PriviMex.Util;

namespace PriviMex.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private const string privacyUrl = "https://www.quizsite.example/privacy.html";
        /// <summary>
        /// Shown only when pushing the privacy WebViewPage throws.
        /// </summary>
        private const string showPrivacyErrorText = "Errore nell'apertura del modulo di privacy.";
        private const string privacyPageTitle = "Privacy";

        //Commands
        Command _openVrSettingsCommand, _openAppInfoCommand, _showPrivacyCommand;
        /// <summary>
        /// Summary shown under the reminder switch, always rebuilt from stored settings by
        /// BuildReminderString.
        /// </summary>
        string _textAlarm;
        public const string TextAlarmPropertyName = "TextAlarm";
        /// <summary>
        /// Bound switch state; it can differ from the stored "AlarmEnabled" flag, because the
        /// "SwitchManager" message changes only this field.
        /// </summary>
        bool _switchReminder;
        public const string SwitchReminderPropertyName = "SwitchReminder";
        TimeSpan _reminderTime;
        public const string ReminderTimePropertyName = "ReminderTime";
        Command _openReportCommand;


        #region ViewModel Constructors
        /// <summary>
        /// Navigation and SettingsService must be assigned first, since every read below goes
        /// through SettingsService.
        /// </summary>
        public SettingsViewModel(INavigation navigation, PriviMex.SettingsService.ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;

            //Page title
            Title = "Impostazioni";


            // Keeps the switch in step when DravofenNotificationHandler sends "SwitchManager". Only
            // the bound property changes here; "AlarmEnabled" in settings and the scheduled
            // reminder are left as they are.
            MessagingCenter.Subscribe<DravofenNotificationHandler, bool>(this, "SwitchManager", (sender, arg) =>
            {
                SwitchReminder = arg;
            });

            AlarmTime time = new AlarmTime(SettingsService.GetString("AlarmValue"));
            // Seconds are set to zero, because only hours and minutes are stored.
            ReminderTime = new TimeSpan(time.Hours, time.Minutes, 0);
            SwitchReminder = SettingsService.GetBool("AlarmEnabled");
            TextAlarm = BuildReminderString();
            // Runs on every construction, so the scheduled reminder is rebuilt or cancelled each
            // time this view model is created.
            CreateReminderNotification();


            // This handler is attached only after the initial values are set, so loading
            // ReminderTime above does not write it back or schedule twice.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == ReminderTimePropertyName)
                {
                    // Stores "hh:mm" taken from the TimeSpan's "hh:mm:ss" text; for example, 7:05
                    // gives "07:05:00", which becomes "07:05".
                    SettingsService.SetString("AlarmValue", ReminderTime.ToString().Substring(0, 5));
                    TextAlarm = BuildReminderString();
                    CreateReminderNotification();
                }
            };
        }
        #endregion ViewModel Constructors

        #region Command Properties

        /// <summary>
        /// Gets the OpenVrSetting command.
        /// </summary>
        /// <value>The OpenVrSetting command.</value>
        public Command OpenVrSettingsCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same Command
                // instance.
                return _openVrSettingsCommand ?? (_openVrSettingsCommand = new Command(async () => await ExecuteOpenVrSettingsCommand()));
            }
        }


        /// <summary>
        /// Executes the OpenVrSetting command.
        /// </summary>
        /// <returns>The OpenVrSetting command task.</returns>
        public async Task ExecuteOpenVrSettingsCommand()
        {
            // Guards against a second tap starting another push while the first is still awaited.
            if (IsBusy)
                return;

            IsBusy = true;

            //Navigate to VrSettingsPage
            await Navigation.PushAsync(new VrSettingPage());

            IsBusy = false;
        }
        /// <summary>
        /// Gets the OpenAppInfo command.
        /// </summary>
        /// <value>The OpenAppInfo command.</value>
        public Command OpenAppInfoCommand
        {
            get
            {
                return _openAppInfoCommand ?? (_openAppInfoCommand = new Command(async () => await ExecuteOpenAppInfoCommand()));
            }
        }


        /// <summary>
        /// Executes the OpenAppInfo command.
        /// </summary>
        /// <returns>The OpenAppInfo command task.</returns>
        public async Task ExecuteOpenAppInfoCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            //Navigate to AppInfoPage
            await Navigation.PushAsync(new AppInfoPage());

            IsBusy = false;
        }
        /// <summary>
        /// Gets the ShowPrivacy command.
        /// </summary>
        /// <value>The ShowPrivacy command.</value>
        public Command ShowPrivacyCommand
        {
            get
            {
                return _showPrivacyCommand ?? (_showPrivacyCommand = new Command(async () => await ExecuteShowPrivacyCommand()));
            }
        }


        /// <summary>
        /// Executes the ShowPrivacy command.
        /// </summary>
        /// <returns>The ShowPrivacy command task.</returns>
        async Task ExecuteShowPrivacyCommand()
        {
            // Unlike the other navigation commands, this one catches failures and shows an alert,
            // and finally clears IsBusy on both paths.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // push webview page
                await Navigation.PushAsync(new WebViewPage(privacyPageTitle, privacyUrl));
            }
            catch (Exception)
            {
                DisplayErrorAlert(showPrivacyErrorText);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion Command Properties

        public string TextAlarm
        {
            get { return _textAlarm; }
            set
            {
                _textAlarm = value;
                OnPropertyChanged(TextAlarmPropertyName);
            }
        }
        public bool SwitchReminder
        {
            get { return _switchReminder; }
            set
            {
                _switchReminder = value;
                OnPropertyChanged(SwitchReminderPropertyName);
            }
        }
        /// <summary>
        /// Called by the page with the switch's new value. The flag must be saved first, because
        /// the next two calls read "AlarmEnabled" from settings, not from SwitchReminder.
        /// </summary>
        public void OnAlarmSwitchToggled(bool isEnabled)
        {
            SettingsService.SetBool("AlarmEnabled", isEnabled);
            TextAlarm = BuildReminderString();
            CreateReminderNotification();
        }
        private string BuildReminderString()
        {
            // Default text when the reminder is off. When it is on and "07:05" is stored, the
            // result is "Alle 07:05".
            string text = "Non ricordare.";
            if (SettingsService.GetBool("AlarmEnabled"))
            {
                string time = SettingsService.GetString("AlarmValue");
                text = "Alle " + time;
            }
            return text;
        }
        /// <summary>
        /// Turns the stored settings into a scheduled reminder when "AlarmEnabled" is true, and
        /// cancels it otherwise.
        /// </summary>
        private void CreateReminderNotification()
        {
            if (SettingsService.GetBool("AlarmEnabled"))
            {
                try
                {
                    AlarmTime time = new AlarmTime(SettingsService.GetString("AlarmValue"));
                    // A new text each time the reminder is scheduled, kept for the alarm service and
                    // job that rebuild the reminder after a reboot.
                    SettingsService.SetString("CurrentReminderText", Util.Reminder.NewReminder(App.Candidate.GetUsername(), SettingsService.GetString("CurrentReminderText")));
                    // If the stored reminder text is empty, a greeting built from the username is
                    // used instead. Otherwise the stored text becomes the message.
                    if (string.IsNullOrEmpty(SettingsService.GetString("CurrentReminderText")))
                        DependencyService.Get<ILocalNotification>().BuildNotification(new SAlarmManager(time, "PriviMex", "Ciao " + App.Candidate.GetUsername() + ", facciamo un quiz? 😀"), false);
                    else
                        DependencyService.Get<ILocalNotification>().BuildNotification(new SAlarmManager(time, "PriviMex", SettingsService.GetString("CurrentReminderText")), false);
                }
                catch
                {
                    // Any exception from parsing the time, building the text or scheduling ends
                    // here as a generic alert and is not rethrown.
                    DisplayErrorAlert("Errore imprevisto nell'impostare il promemoria");
                }
                
            }
            else
            {
                // When disabled, only the reminder with id Config.QUIZ_REMINDER is cancelled.
                DependencyService.Get<ILocalNotification>().CancelReminder(Config.QUIZ_REMINDER);
            }
        }
        /// <summary>
        /// Setting this property, for example from a time picker binding, triggers the
        /// constructor's handler, which saves the value, refreshes TextAlarm and reschedules.
        /// </summary>
        public TimeSpan ReminderTime
        {
            get { return _reminderTime; }
            set
            {
                _reminderTime = value;
                OnPropertyChanged(ReminderTimePropertyName);
            }
        }
        #region Report
        /// <summary>
        /// Gets the OpenReport command.
        /// </summary>
        /// <value>The OpenReport command.</value>
        public Command OpenReportCommand
        {
            get
            {
                return _openReportCommand ?? (_openReportCommand = new Command(async () => await ExecuteOpenReportCommand()));
            }
        }


        /// <summary>
        /// Executes the OpenReport command.
        /// </summary>
        /// <returns>The OpenReport command task.</returns>
        async Task ExecuteOpenReportCommand()
        {
            // Same IsBusy guard as the navigation commands, shared with them.
            if (IsBusy)
                return;

            IsBusy = true;
            // Awaited, so IsBusy stays set until the feedback editor call completes.
            await OpenFeedbackEditor();

            IsBusy = false;
        }
        #endregion
    }
}
