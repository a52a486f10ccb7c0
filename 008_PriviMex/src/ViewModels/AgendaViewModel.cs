/*
 * Builds the agenda list from two sources. Driving lessons come through the agenda manager's
 * change event, and classroom meetings are read once from the session manager. Both feed _lessons
 * and _meetings, and ShowAgenda merges them, from today on, into month groups in Reservations.
 * Each agenda change also rebuilds the lesson notifications and writes the lessons to the calendar
 * saved earlier. ExecuteConnectAgendaCommand subscribes to the agenda, and Dispose unsubscribes;
 * _connected keeps each of them from running twice in a row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CultureInfo = System.Globalization.CultureInfo;
using Plugin.Calendars.Abstractions;
using PriviMex.AgendaDatabase;
using PriviMex.AgendaGuide;
using PriviMex.Dependencies;
using PriviMex.Logger;
using PriviMex.Model.Entities;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The candidate's agenda: driving lessons from the school's agenda database and classroom
    /// meetings, grouped by month; syncs the lessons into a device calendar and schedules their
    /// reminders.
    /// </summary>
    public class AgendaViewModel : BaseViewModel
    {
        /// <summary>
        /// The last agenda received. It is null until the first change event, and every calendar
        /// command checks for that.
        /// </summary>
        private Agenda _agenda;
        /// <summary>
        /// The calendars offered by the last picker, kept so the index the picker returns can be
        /// mapped back to a calendar.
        /// </summary>
        private IList<Calendar> _deviceCalendars = new List<Calendar>();
        private List<AgendaReservation> _lessons = new List<AgendaReservation>();
        private List<AgendaReservation> _meetings = new List<AgendaReservation>();
        private List<AulaRoom> _rooms = new List<AulaRoom>();
        /// <summary>
        /// True from the moment a connection starts until Dispose. It guards against subscribing to
        /// the change event twice.
        /// </summary>
        private bool _connected;

        public AgendaViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            Title = "Agenda";
            Reservations = new ObservableCollection<AgendaEventGroup>();
        }

        /// <summary>
        /// Bound to the list. It is cleared and refilled on the main thread by ShowAgenda.
        /// </summary>
        public ObservableCollection<AgendaEventGroup> Reservations { get; private set; }

        IList<string> _calendars = new List<string>();
        public IList<string> Calendars
        {
            get { return _calendars; }
            set { SetProperty(ref _calendars, value); }
        }

        bool _isRunning;
        public bool IsRunning
        {
            get { return _isRunning; }
            set { SetProperty(ref _isRunning, value); }
        }

        bool _agendaIsVisible;
        public bool AgendaIsVisible
        {
            get { return _agendaIsVisible; }
            set { SetProperty(ref _agendaIsVisible, value); }
        }

        bool _agendaIsEmptyIsVisible;
        public bool AgendaIsEmptyIsVisible
        {
            get { return _agendaIsEmptyIsVisible; }
            set { SetProperty(ref _agendaIsEmptyIsVisible, value); }
        }

        bool _noSchoolAvailable;
        public bool NoSchoolAvailable
        {
            get { return _noSchoolAvailable; }
            set { SetProperty(ref _noSchoolAvailable, value); }
        }

        bool _calendarPickerIsVisible;
        public bool CalendarPickerIsVisible
        {
            get { return _calendarPickerIsVisible; }
            set { SetProperty(ref _calendarPickerIsVisible, value); }
        }

        bool _askingPermission;
        public bool AskingPermission
        {
            get { return _askingPermission; }
            set { SetProperty(ref _askingPermission, value); }
        }

        Command _connectAgendaCommand;
        public Command ConnectAgendaCommand
        {
            get { return _connectAgendaCommand ?? (_connectAgendaCommand = new Command(async () => await ExecuteConnectAgendaCommand())); }
        }

        Command _chooseCalendarCommand;
        public Command ChooseCalendarCommand
        {
            get { return _chooseCalendarCommand ?? (_chooseCalendarCommand = new Command(async () => await ExecuteChooseCalendarCommand())); }
        }

        Command<int?> _syncEventsCommand;
        public Command<int?> SyncEventsCommand
        {
            get { return _syncEventsCommand ?? (_syncEventsCommand = new Command<int?>(async index => await ExecuteSyncEventsCommand(index))); }
        }

        Command<AulaRoom> _sendInviteStatus;
        public Command<AulaRoom> SendInviteStatus
        {
            get { return _sendInviteStatus ?? (_sendInviteStatus = new Command<AulaRoom>(room => OpenInviteStatus(room))); }
        }

        /// <summary>
        /// Without a school (no multisede id from the login) there is no agenda to read; otherwise
        /// the agenda manager loads the school's chain and reports through OnAgendaChanged.
        /// </summary>
        public async Task ExecuteConnectAgendaCommand()
        {
            // Returns at once when already connected, so showing the page again does not add a
            // second handler.
            if (_connected)
                return;

            // Without a candidate or a school id, only the "no school" message is shown and
            // nothing is subscribed.
            if (App.Candidate == null || string.IsNullOrEmpty(App.Candidate.IdMultisede))
            {
                NoSchoolAvailable = true;
                AgendaIsVisible = false;
                AgendaIsEmptyIsVisible = false;
                return;
            }

            NoSchoolAvailable = false;
            IsRunning = true;
            // Set before the awaits, so a second call made while this one is still authenticating
            // also returns at once.
            _connected = true;
            try
            {
                // The handler is attached before subscribing, so the first agenda the subscription
                // delivers is not missed.
                CrossAgenda.Current.OnAgendaChanged += OnAgendaChanged;
                await CrossAgenda.Current.Authenticate();
                CrossAgenda.Current.SubscribeToAgenda(App.Candidate.IdMultisede, App.Candidate.GetId());
                // The timestamp is UTC with invariant culture, so the format does not depend on
                // the device language.
                CrossAgenda.Current.SendAgendaOpened(DateTime.UtcNow.ToString("d/M/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                // The meetings load in the background without being awaited. Each source calls
                // ShowAgenda when it arrives, whichever comes first.
                ConnectMeetings();
            }
            catch (Exception ex)
            {
                IsRunning = false;
                DisplayErrorAlert("Non è stato possibile caricare l'agenda: " + ex.Message);
            }
        }

        private void OnAgendaChanged(object source, AgendaEventArgs e)
        {
            // The event can arrive off the UI thread, and Reservations is bound to the UI, so all
            // the work is moved to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                _agenda = e?.Agenda;
                // A null argument or a null agenda empties the lessons, while the meetings already
                // loaded stay.
                _lessons = _agenda == null ? new List<AgendaReservation>() : _agenda.Reservations.Select(reservation => new AgendaReservation(reservation)).ToList();
                if (_agenda != null)
                {
                    // The notifications are rebuilt from each new agenda, so changed lessons
                    // reschedule their reminders.
                    _agenda.BuildAgendaNotifications(DependencyService.Get<ILocalNotification>());
                }
                ShowAgenda();
                await SyncSavedCalendar();
            });
        }

        /// <summary>
        /// Once the learner saved the lessons to a calendar, the changed and new lessons are
        /// written to that same calendar.
        /// </summary>
        private async Task SyncSavedCalendar()
        {
            // The id is stored by ExecuteSyncEventsCommand. If no calendar was ever chosen, no
            // automatic sync happens.
            var calendarId = SettingsService.GetString(LocalSettingsService.CalendarToSaveId);
            if (_agenda == null || _agenda.Reservations.Count == 0 || string.IsNullOrEmpty(calendarId))
                return;

            try
            {
                // A stored calendar that is no longer found on the device is skipped quietly.
                var calendar = await _agenda.GetCalendarById(calendarId);
                if (calendar != null)
                    await _agenda.SyncEventsWithCalendar(calendar);
            }
            catch (Exception ex)
            {
                // A failure here is only logged, because this sync runs unasked after each agenda
                // change.
                SLogger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Puts lessons and meetings from today on in one list, grouped by month in start order.
        /// </summary>
        internal void ShowAgenda()
        {
            Reservations.Clear();
            // Items are compared with today's midnight, so a lesson earlier today still shows.
            // Items on the 5th and on the 20th of the same month share the key of that month's 1st
            // day. Since the items are sorted before grouping, the groups and the items inside
            // them come out in start order.
            var groups = _lessons.Concat(_meetings)
                .Where(item => item.StartTime >= DateTime.Today)
                .OrderBy(item => item.StartTime)
                .GroupBy(item => new DateTime(item.StartTime.Year, item.StartTime.Month, 1));
            foreach (var group in groups)
            {
                Reservations.Add(new AgendaEventGroup(group.Key, group.Select(item => new AgendaEvent(item))));
            }

            IsRunning = false;
            // Exactly one of the list and the empty message is visible. Called after either source
            // arrives, this also stops the spinner.
            AgendaIsVisible = Reservations.Count > 0;
            AgendaIsEmptyIsVisible = Reservations.Count == 0;
        }

        /// <summary>
        /// Lists the device calendars that accept events and shows the picker; the lessons are
        /// synced once the user picks one.
        /// </summary>
        private async Task ExecuteChooseCalendarCommand()
        {
            if (_agenda == null || _agenda.Reservations.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Agenda", "Non ci sono guide da salvare nel calendario.", "Chiudi");
                return;
            }

            // Only calendars that can take new events are listed, so the chosen one can be written
            // to.
            _deviceCalendars = await _agenda.GetCalendarsThatCanEditEvents();
            if (_deviceCalendars.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Agenda", "Nessun calendario disponibile sul dispositivo.", "Chiudi");
                return;
            }

            // The picker shows the names in the same order as _deviceCalendars, so the index it
            // returns points into that list.
            Calendars = _deviceCalendars.Select(calendar => calendar.Name).ToList();
            CalendarPickerIsVisible = true;
        }

        private async Task ExecuteSyncEventsCommand(int? index)
        {
            // A null or out-of-range index, for example from a picker closed with no choice, does
            // nothing. The same happens when there are no lessons.
            if (index == null || index < 0 || index >= _deviceCalendars.Count || _agenda == null || _agenda.Reservations.Count == 0)
                return;

            var calendar = _deviceCalendars[index.Value];
            try
            {
                IsBusy = true;
                await _agenda.SyncEventsWithCalendar(calendar);
                // The calendar's external id is stored only after a successful sync.
                // SyncSavedCalendar then keeps that calendar up to date.
                SettingsService.SetString(LocalSettingsService.CalendarToSaveId, calendar.ExternalID);
            }
            catch (Exception ex)
            {
                DisplayErrorAlert("Errore nel salvataggio nel calendario: " + ex.Message);
                // On failure, the return skips the success alert. The finally still clears IsBusy
                // first.
                return;
            }
            finally
            {
                IsBusy = false;
            }
            await Application.Current.MainPage.DisplayAlert("Agenda", "Le guide sono state salvate nel calendario " + calendar.Name + ".", "Chiudi");
        }

        /// <summary>
        /// Leaves the agenda database; ConnectAgendaCommand joins it again when the page shows.
        /// </summary>
        public void Dispose()
        {
            // Returns when not connected, so calling it twice does not call Disconnect twice.
            if (!_connected)
                return;

            _connected = false;
            CrossAgenda.Current.OnAgendaChanged -= OnAgendaChanged;
            CrossAgenda.Current.Disconnect();
        }

        /// <summary>
        /// The agenda only reads the rooms once; the session a joined room follows belongs to its
        /// page, which is pushed over the agenda and disconnects it when it leaves.
        /// </summary>
        private async void ConnectMeetings()
        {
            try
            {
                // LoadAulaRooms also refreshes the base AulaDeltaTime, which AnswerOrJoinMeeting
                // uses to check a lesson's time window.
                var rooms = await LoadAulaRooms();
                // The results are moved to the main thread because ShowAgenda changes the bound
                // collection.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _rooms = rooms.ListaAulaRoom;
                    _meetings = _rooms.Select(room => new AgendaReservation(room)).ToList();
                    ShowAgenda();
                });
            }
            catch (Exception ex)
            {
                DisplayErrorAlert("Non è stato possibile caricare le lezioni in aula: " + ex.Message);
            }
        }

        /// <summary>
        /// The cell hands over the meeting as it shows it; the room with its meeting id is looked
        /// up by session and joined or answered.
        /// </summary>
        private async void OpenInviteStatus(AulaRoom room)
        {
            // The lookup uses the session id, so the answer updates the room kept in _rooms and
            // not the copy the cell showed.
            var aulaRoom = _rooms.FirstOrDefault(r => r.AulaSessionId == room.AulaSessionId);
            if (aulaRoom != null && await AnswerOrJoinMeeting(aulaRoom))
            {
                // The meetings are rebuilt only when an answer was sent, so the new invite status
                // shows. Joining a running lesson returns false and leaves the list as it is.
                _meetings = _rooms.Select(r => new AgendaReservation(r)).ToList();
                ShowAgenda();
            }
        }
    }

    /// <summary>
    /// The agenda entries of one month, titled with the month's name.
    /// </summary>
    public class AgendaEventGroup : List<AgendaEvent>
    {
        public string Title { get; private set; }

        public AgendaEventGroup(DateTime month, IEnumerable<AgendaEvent> events) : base(events)
        {
            // The group title is the month and year in Italian, passed through
            // StringUtil.UppercaseFirst.
            Title = StringUtil.UppercaseFirst(month.ToString("MMMM yyyy", new CultureInfo("it-IT")));
        }
    }
}
