/*
 * Integration tests drive the app's agenda and online-classroom features against a stub server
 * that runs in this process. AgendaFixture points the device data folder and both proxy variables
 * at that server, and puts them back on Dispose. LogIn creates an account, then gives it a code
 * and a school link through the server's admin routes before the first login. Each test writes a
 * school's bookings or a classroom session with PUT, PATCH or DELETE, as an outside writer would.
 * It then polls the view models or the text screen until the app shows the change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json.Linq;
using Plugin.Calendars;
using PriviMex.Data;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications;
using PriviMex.Services;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriviMex.Tests
{
    /// <summary>
    /// The stub server in this process with a device folder of its own, reached through the proxy
    /// settings a run uses; logged-in candidates whose school (multisede) is linked from outside.
    /// </summary>
    public class AgendaFixture : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique to this fixture. It holds both the server's data and the
        /// device's data, and Dispose deletes the whole tree.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "privimex-agenda-" + Guid.NewGuid().ToString("N"));
        public readonly StubServer.Server Server;
        /// <summary>
        /// These are the variables the fixture overrides. _saved keeps their earlier values at the
        /// same indices, so Dispose restores each one; restoring a null value removes the variable.
        /// </summary>
        private readonly string[] _env = { "PRIVIMEX_DATA_DIR", "http_proxy", "https_proxy" };
        private readonly string[] _saved;

        public AgendaFixture()
        {
            // The values are captured before any override, so Dispose restores what the process
            // had, not what the fixture set.
            _saved = _env.Select(Environment.GetEnvironmentVariable).ToArray();
            // The server has to be running first, because its Port goes into the proxy URLs below.
            Server = AccountFixture.StartServer(Path.Combine(Dir, "server"));
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", Path.Combine(Dir, "device"));
            // Plain and TLS traffic both go to the stub's port, so any request that honours these
            // variables reaches the local server.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + Server.Port);
            Xamarin.Forms.Forms.Init(null, null);
            // The ?? keeps a context that is already set and creates one only when there is none.
            Android.App.Application.Context = Android.App.Application.Context ?? new Android.App.Application();
        }

        /// <summary>
        /// Each call gets a new .db3 file named by a GUID inside Dir, so each login has its own
        /// database file.
        /// </summary>
        public SDatabase NewDatabase() => new SDatabase(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3"));

        /// <summary>
        /// The JSON is built by concatenation, so user must not contain quotes or backslashes. The
        /// usernames made by LogIn are "a" plus hex digits.
        /// </summary>
        public void GiveCode(string user) => Send("POST", "/admin/account-code", "{\"user\":\"" + user + "\",\"kid\":6}");

        /// <summary>
        /// The order of steps matters. The database and service go into App's statics before the
        /// list data is fetched, and the account is created, given a code and linked to a school on
        /// the server before FirstLogin runs, so the login finds the code and the link. An empty
        /// multisede links no school.
        /// </summary>
        public async Task<FullAccessCandidate> LogIn(string multisede)
        {
            var db = NewDatabase();
            var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
            // The app's statics hold the learner's database, as after a login.
            typeof(App).GetProperty(nameof(App.Database)).SetValue(null, db);
            typeof(App).GetProperty(nameof(App.MobileMgrManager)).SetValue(null, service);
            await new ListatoService(db, service).GetInfoListati();
            // The 11-character random name keeps accounts apart across the tests that share this
            // fixture and its server.
            var user = new Credentials { Username = "a" + Guid.NewGuid().ToString("N").Substring(0, 10), Password = "segreta1", Mail = "agenda@mail.example" };
            service.CreateAccount(user, new NotificationSettings(), "test");
            GiveCode(user.Username);
            Send("POST", "/admin/account-multisede", "{\"user\":\"" + user.Username + "\",\"multi\":\"" + multisede + "\"}");
            var candidate = new FullAccessCandidate(db, service);
            // A failed first login stops the test here, so no test goes on with a half-made
            // candidate.
            Assert.True((await candidate.FirstLogin(user)).Success());
            return candidate;
        }

        /// <summary>A write from outside, as curl sends it.</summary>
        public string Send(string method, string path, string body) => AccountFixture.Send(Server, method, path, body);

        /// <summary>
        /// The variables are restored first, then the server stops and Directory.Delete with true
        /// removes the folder and everything under it.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < _env.Length; i++)
                Environment.SetEnvironmentVariable(_env[i], _saved[i]);
            Server.Stop();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit creates one AgendaFixture for all tests in this class. The server, the proxy settings
    /// and the folder are shared, so each test logs in a user of its own.
    /// </summary>
    public class AgendaTests : IClassFixture<AgendaFixture>
    {
        private readonly AgendaFixture _f;

        public AgendaTests(AgendaFixture f)
        {
            _f = f;
        }

        /// <summary>
        /// DateTimeOffset uses the local offset for a Local or Unspecified DateTime. For example,
        /// DateTime.Today.AddDays(1).AddHours(10) becomes the Unix seconds of 10:00 local time
        /// tomorrow.
        /// </summary>
        private static long Unix(DateTime local) => new DateTimeOffset(local).ToUnixTimeSeconds();

        /// <summary>
        /// Builds one booking as the school stores it. The duration is in minutes. Instructor 7 and
        /// vehicle 3 match the keys that School writes under istruttori and veicoli, so the agenda
        /// can look up the names and the plate.
        /// </summary>
        private static JObject Lesson(int candidate, DateTime start, int duration, string note, bool publicNote) => new JObject
        {
            ["id_web_candidato"] = candidate, ["id_agenda"] = 1, ["durata"] = duration, ["non_fatta"] = false, ["note"] = note,
            ["nota_pubblica"] = publicNote, ["id_istr"] = 7, ["id_obbligatoria"] = 0, ["id_vei"] = 3, ["orario"] = Unix(start)
        };

        /// <summary>A school's agenda written from outside: shared instructors, vehicles and notes, and these bookings.</summary>
        private void School(string multisede, JObject prenotate)
        {
            // All three sharing flags are on, and the asserts below read the instructor, the
            // vehicle and the public notes. Bookings are keyed by booking id.
            var school = new JObject
            {
                ["capabilities"] = new JObject { ["condividi_istruttore"] = true, ["condividi_veicoli"] = true, ["condividi_note"] = true },
                ["istruttori"] = new JObject { ["7"] = new JObject { ["nome"] = "Mario", ["cognome"] = "Rossi" } },
                ["veicoli"] = new JObject { ["3"] = new JObject { ["desc"] = "Fiat Panda", ["targa"] = "AB123CD" } },
                ["info"] = new JObject { ["build"] = "2.4" },
                ["prenotazioni"] = new JObject { ["prenotate"] = prenotate }
            };
            // A PUT of the whole school replaces anything written before under this school code.
            _f.Send("PUT", "/firebase/agenda-guide-database.example/autoscuole/" + multisede + ".json", school.ToString());
        }

        /// <summary>The scheduled alarms' times; an alarm keeps the seconds of the moment it was set (Calendar.Set leaves them), so minutes are compared.</summary>
        private static List<DateTime> Alarms() => AlarmManager.Scheduled.Select(a => a.TriggerAt.AddTicks(-(a.TriggerAt.Ticks % TimeSpan.TicksPerMinute))).ToList();

        /// <summary>
        /// Polls every 100 ms at most 150 times, about 15 seconds, then asserts once more, so a
        /// timeout fails with the condition still false.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition());
        }

        /// <summary>
        /// There are four bookings: two coming ones for this candidate, one for another candidate
        /// and one three days ago. Only the first two should be listed, so the test waits for a
        /// total of 2.
        /// </summary>
        [Fact]
        public async Task AgendaShowsTheComingLessonsByMonthAndFollowsTheSchoolsChangesThenSyncsAndReminds()
        {
            var candidate = await _f.LogIn("21");
            int id = candidate.GetId();
            var tomorrow = DateTime.Today.AddDays(1).AddHours(10);
            // The first day of this month, plus one month and four days, at 09:00: that is the
            // fifth day of next month.
            var nextMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(4).AddHours(9);
            School("21", new JObject
            {
                ["501"] = Lesson(id, tomorrow, 60, "Parcheggio", true),
                ["502"] = Lesson(id, nextMonth, 90, "solo per la scuola", false),
                ["503"] = Lesson(id + 1, tomorrow.AddHours(2), 60, "altro candidato", true),
                ["500"] = Lesson(id, DateTime.Today.AddDays(-3), 60, "passata", true)
            });
            App.Candidate = candidate;
            // The candidate and a current Forms application with a main page are set before the
            // view model is built.
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application { MainPage = new Xamarin.Forms.ContentPage() };
            var agenda = new AgendaViewModel(null, new LocalSettingsService());

            await agenda.ExecuteConnectAgendaCommand();
            // Bookings arrive asynchronously, so the wait covers the count as well as the
            // visibility.
            await Until(() => agenda.AgendaIsVisible && agenda.Reservations.Sum(g => g.Count) == 2);

            // The groups are months in time order, so the first item of the first group is
            // tomorrow's 10:00 lesson.
            var first = agenda.Reservations.First().First();
            Assert.False(agenda.NoSchoolAvailable || agenda.AgendaIsEmptyIsVisible);
            Assert.Equal(tomorrow, first.StartTime);
            Assert.Equal("Parcheggio", first.Notes);
            Assert.Equal("Rossi", first.Instructor.Surname);
            Assert.Equal("AB123CD", first.Vehicle.Plate);
            // Booking 502's note is not public, so the later lesson shows "-" instead of its text.
            Assert.Equal("-", agenda.Reservations.Last().Single().Notes);
            // When run on a month's last day, tomorrow already falls in next month and both
            // lessons share one group, so the group count is checked only otherwise.
            if (tomorrow.Month != nextMonth.Month)
                Assert.Equal(2, agenda.Reservations.Count);

            // The school adds a lesson: the open agenda follows, and every coming lesson gets its reminder an hour before.
            _f.Send("PUT", "/firebase/agenda-guide-database.example/autoscuole/21/prenotazioni/prenotate/504.json", Lesson(id, tomorrow.AddHours(5), 60, "Rotonde", true).ToString());
            await Until(() => agenda.Reservations.Sum(g => g.Count) == 3);
            // Reminders are one hour before each start. Tomorrow's 10:00 lesson gives 09:00, and
            // the added 15:00 lesson (tomorrow plus 5 hours) gives 14:00, which is
            // tomorrow.AddHours(4).
            Assert.Contains(tomorrow.AddHours(-1), Alarms());
            Assert.Contains(tomorrow.AddHours(4), Alarms());
            Assert.Contains(nextMonth.AddHours(-1), Alarms());

            // The user picks the device calendar; syncing twice leaves one event per lesson.
            agenda.ChooseCalendarCommand.Execute(null);
            await Until(() => agenda.CalendarPickerIsVisible);
            Assert.Equal("Calendario", agenda.Calendars.Single());
            // Index 0 picks the only calendar. The sync runs twice to check that a second pass
            // adds no duplicate events.
            agenda.SyncEventsCommand.Execute(0);
            await Until(() => !agenda.IsBusy);
            agenda.SyncEventsCommand.Execute(0);
            await Until(() => !agenda.IsBusy);
            var calendar = (await CrossCalendars.Current.GetCalendarsAsync()).Single();
            // The window runs from 30 days back to 90 days ahead, which covers next month's
            // lesson.
            var events = await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Today.AddDays(-30), DateTime.Today.AddDays(90));
            Assert.Equal(4, events.Count(e => e.Name == "Guida pratica"));
            // A duration of 60 is read as minutes: the 10:00 event ends at 11:00.
            Assert.Equal(tomorrow.AddMinutes(60), events.First(e => e.Start == tomorrow).End);
            // The chosen calendar's ExternalID is kept in local settings under CalendarToSaveId.
            Assert.Equal(calendar.ExternalID, new LocalSettingsService().GetString(LocalSettingsService.CalendarToSaveId));

            // The school cancels a lesson: its reminder and the event in the calendar the lessons were saved to go with it.
            _f.Send("DELETE", "/firebase/agenda-guide-database.example/autoscuole/21/prenotazioni/prenotate/504.json", null);
            await Until(() => agenda.Reservations.Sum(g => g.Count) == 2);
            // The cancelled lesson's 14:00 reminder is gone, while the 09:00 reminder for the
            // other lesson that day stays.
            Assert.DoesNotContain(tomorrow.AddHours(4), Alarms());
            Assert.Contains(tomorrow.AddHours(-1), Alarms());
            // The condition blocks on .Result at each poll, so each count comes from a finished
            // query.
            await Until(() => CrossCalendars.Current.GetEventsAsync(calendar, DateTime.Today.AddDays(-30), DateTime.Today.AddDays(90)).Result.Count(e => e.Name == "Guida pratica") == 3);

            agenda.Dispose();
        }

        /// <summary>
        /// Checks two states: a candidate linked to no school, then a candidate whose school has
        /// only another candidate's booking.
        /// </summary>
        [Fact]
        public async Task WithoutSchoolOrLessonsTheAgendaSaysSo()
        {
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application { MainPage = new Xamarin.Forms.ContentPage() };
            App.Candidate = await _f.LogIn("");
            var noSchool = new AgendaViewModel(null, new LocalSettingsService());
            await noSchool.ExecuteConnectAgendaCommand();
            Assert.True(noSchool.NoSchoolAvailable);
            Assert.False(noSchool.AgendaIsVisible);

            App.Candidate = await _f.LogIn("22");
            // id + 1 gives the booking to someone else, so the school exists but this candidate's
            // agenda is empty.
            School("22", new JObject { ["601"] = Lesson(App.Candidate.GetId() + 1, DateTime.Today.AddDays(2), 60, "altro", true) });
            var empty = new AgendaViewModel(null, new LocalSettingsService());
            await empty.ExecuteConnectAgendaCommand();
            // The empty state is set asynchronously, so the test waits for it before checking the
            // other flags.
            await Until(() => empty.AgendaIsEmptyIsVisible);
            Assert.False(empty.NoSchoolAvailable || empty.AgendaIsVisible);
            empty.Dispose();
        }

        [Fact]
        public async Task ARunningMeetingIsJoinedThroughTheClassroomProvider()
        {
            // The meeting starts with is_running 0, so the first request below yields no session
            // token.
            _f.Send("PUT", "/firebase/aula-interattiva-database.example/aula_interattiva/sessioni_aula/-Mseduta0000000001.json",
                "{\"meeting\":{\"id_meeting\":\"m-77\",\"descrizione_meeting\":\"Segnali di pericolo\",\"stato_meeting\":{\"is_running\":0},\"lista_candidati\":{\"4242\":1,\"4243\":3}}}");
            // A new Lazy controller is written into the static property through reflection, so its
            // join counter starts on a new instance.
            typeof(App).GetProperty(nameof(App.AulaHttpController)).SetValue(null, new Lazy<AulaHttpController>(() => new AulaHttpController()));
            App.SelectedBBBServer = Config.BaseMilanoStreamingServiceUrl;

            var refused = await new BBBManager("m-77", "agendina", "4242").RequestMeeting();
            Assert.Null(new BBBManager().BuildMeetingFromJson(new ParserJson(refused)).session_token);

            _f.Send("PATCH", "/firebase/aula-interattiva-database.example/aula_interattiva/sessioni_aula/-Mseduta0000000001/meeting/stato_meeting.json", "{\"is_running\":1}");
            // Once the meeting is running, the request for candidate 4243 still answers with
            // returncode FAILED.
            Assert.Equal("FAILED", (string)(await new BBBManager("m-77", "rinuncia", "4243").RequestMeeting())["response"]["returncode"]);
            var manager = new BBBManager("m-77", "agendina", "4242");
            // Joins are measured as a difference, so requests made earlier on the controller do
            // not affect the check of exactly one join.
            long joins = App.AulaHttpController.Value.CounterJoin;
            var meeting = manager.BuildMeetingFromJson(new ParserJson(await manager.RequestMeeting()));
            Assert.Equal("-Mseduta0000000001", meeting.session_id);
            Assert.Equal(1, App.AulaHttpController.Value.CounterJoin - joins);

            // GetUrl is non-public and is called through reflection with the meeting id and 0L.
            // The page it points to must carry the description and the user name.
            var url = (string)typeof(BBBMeeting).GetMethod("GetUrl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(meeting, new object[] { "m-77", 0L });
            var room = new WebClient().DownloadString(url);
            Assert.Contains("Segnali di pericolo", room);
            Assert.Contains("agendina", room);
        }

        /// <summary>
        /// Home's Aula item: no lessons are said so; the coming ones are cards whose tap answers the invite; one about
        /// to start is waited for until the teacher starts it, then joined.
        /// </summary>
        [Fact]
        public async Task HomesAulaListsTheComingLessonsAndJoinsTheOneAboutToStartOnceStarted()
        {
            App.Candidate = await _f.LogIn("41");
            int id = App.Candidate.GetId();
            const string session = "/firebase/aula-interattiva-database.example/aula_interattiva/sessioni_aula/-Mseduta0000000041";
            var settings = new LocalSettingsService();
            // Privacy is marked as accepted and the what's-new version is set to the current one,
            // and the Aula disclaimer flag is on before the home page opens.
            settings.SetBool(LocalSettingsService.PrivacyAccepted, true);
            settings.SetString(LocalSettingsService.WhatsNewVersion, Config.VERSION_FOR_DISPLAY_WHATS_NEW.ToString());
            settings.SetBool(LocalSettingsService.ShowAulaWebDisclaimer, true);
            typeof(App).GetProperty(nameof(App.AulaHttpController)).SetValue(null, new Lazy<AulaHttpController>(() => new AulaHttpController()));
            App.SelectedBBBServer = Config.BaseMilanoStreamingServiceUrl;
            // These are filled inside the screen script and checked after OnScreen returns.
            string none = null, cards = null, waiting = null, joined = null;
            AccountFixture.OnScreen(() => new Views.SNavigationPage(new Pages.HomePage()), () =>
            {
                var home = AccountFixture.Until(null, "] Aula");
                none = AccountFixture.Until("tap " + AccountFixture.N(home, "] Aula"), "ALERT");
                TextScreen.Command("alert 1");
                // The lesson starts one day ahead in UTC, formatted d/M/yyyy HH:mm:ss, and the
                // candidate's entry is 0. A lesson that far off appears as a card, not as a wait.
                _f.Send("PUT", session + ".json", new JObject
                {
                    ["meeting"] = new JObject
                    {
                        ["id_meeting"] = "m-41", ["id_school"] = "41", ["descrizione_meeting"] = "Precedenze", ["sede"] = "Via Roma 1",
                        ["inizio_lezione"] = DateTime.UtcNow.AddDays(1).ToString("d/M/yyyy HH:mm:ss"), ["stato_meeting"] = new JObject { ["is_running"] = 0 },
                        ["lista_candidati"] = new JObject { [id.ToString()] = 0 }
                    }
                }.ToString());
                cards = AccountFixture.Until("tap " + AccountFixture.N(home, "] Aula"), "Precedenze");
                var invite = AccountFixture.Until("tap " + AccountFixture.N(cards, "Precedenze"), "IN AUTOSCUOLA");
                // Answering the invite changes this candidate's entry on the server to 2, which is
                // checked at the end.
                AccountFixture.Until("tap " + AccountFixture.N(invite, "IN AUTOSCUOLA"), "(page ContentPage)");
                AccountFixture.Until("back", "(page HomePage)");

                // Moving the start five minutes ahead makes the lesson about to start, so tapping
                // Aula now opens the waiting popup instead of the cards.
                _f.Send("PATCH", session + "/meeting.json", "{\"inizio_lezione\":\"" + DateTime.UtcNow.AddMinutes(5).ToString("d/M/yyyy HH:mm:ss") + "\"}");
                waiting = AccountFixture.Until("tap " + AccountFixture.N(home, "] Aula"), "WaitingPopupPage");
                // Setting is_running to 1 is what moves the waiting popup into the room; no tap
                // follows.
                _f.Send("PATCH", session + "/meeting/stato_meeting.json", "{\"is_running\":1}");
                joined = AccountFixture.Until(null, "(modal page AulaWebPage)");
                // Leaving the room disconnects the device from the classroom.
                AccountFixture.Until("tap " + AccountFixture.N(joined, "Esci"), "ALERT");
                AccountFixture.Until("yes", "(page HomePage)");
            });

            Assert.Contains("Non ci sono lezioni in programma.", none);
            Assert.Contains("Lezione presso: Via Roma 1", cards);
            Assert.Contains("\"" + id + "\":2", _f.Send("GET", session + "/meeting/lista_candidati.json", null));
            Assert.Contains("La lezione non è ancora iniziata...", waiting);
            Assert.Contains("meeting-id=m-41", joined);
        }

        /// <summary>
        /// The running meeting tapped in the agenda opens its web room, which follows the teacher while the agenda
        /// is covered: the poll popup sends the answer, and leaving the room asks first and disconnects the device.
        /// </summary>
        [Fact]
        public async Task TheRoomJoinedFromTheAgendaShowsThePollAndAsksBeforeLeaving()
        {
            App.Candidate = await _f.LogIn("31");
            int id = App.Candidate.GetId();
            const string session = "/firebase/aula-interattiva-database.example/aula_interattiva/sessioni_aula/-Mseduta0000000031";
            // The start is five minutes ahead and the meeting is already running, so the agenda
            // lists it as in progress.
            var start = DateTime.UtcNow.AddMinutes(5);
            _f.Send("PUT", session + ".json", new JObject
            {
                ["kid"] = 6, ["stato_sessione"] = 0,
                ["meeting"] = new JObject
                {
                    ["id_meeting"] = "m-31", ["id_school"] = "31", ["descrizione_meeting"] = "Segnali di pericolo",
                    ["inizio_lezione"] = start.ToString("d/M/yyyy HH:mm:ss"), ["stato_meeting"] = new JObject { ["is_running"] = 1 },
                    ["lista_candidati"] = new JObject { [id.ToString()] = 1 }
                }
            }.ToString());
            typeof(App).GetProperty(nameof(App.AulaHttpController)).SetValue(null, new Lazy<AulaHttpController>(() => new AulaHttpController()));
            App.SelectedBBBServer = Config.BaseMilanoStreamingServiceUrl;
            var settings = new LocalSettingsService();
            // The flag starts false, and after the refusal below it reads true (see the assert on
            // it).
            settings.SetBool(LocalSettingsService.ShowAulaWebDisclaimer, false);
            string refused = null, poll = null, answered = null, leaving = null, agenda = null;
            bool buttonsInQuestion = false, buttonsInWaiting = true;
            AccountFixture.OnScreen(() => new Views.SNavigationPage(new Pages.AgendaPage()), () =>
            {
                // The DRAVOFEN Meet terms come first: refused, the room is not joined.
                var screen = AccountFixture.Until(null, "IN CORSO");
                var terms = AccountFixture.Until("tap " + AccountFixture.N(screen, "IN CORSO"), "[ Rifiuto ]");
                refused = AccountFixture.Until("tap " + AccountFixture.N(terms, "[ Rifiuto ]"), "(page AgendaPage)");
                terms = AccountFixture.Until("tap " + AccountFixture.N(screen, "IN CORSO"), "[ Accetto ]");
                AccountFixture.Until("tap " + AccountFixture.N(terms, "[ Accetto ]"), "(modal page AulaWebPage)");
                // stato_sessione 3 comes with a poll whose correct index is 0. Answering "Vero",
                // the first of "Vero_Falso", is therefore right, and the server stores esito true.
                _f.Send("PATCH", session + ".json", "{\"stato_sessione\":3,\"sondaggio\":{\"testo_domanda\":\"Il segnale indica una curva\",\"idx_risposta_corretta\":0,"
                    + "\"possibili_risposte\":{\"testo_risposte\":\"Vero_Falso\",\"tipo_risposta\":0}}}");
                poll = AccountFixture.Until(null, "[ Falso ]");
                // The room's view model is taken from the top of the modal stack, so its button
                // visibility can be read in each session state.
                var room = (AulaWebViewModel)Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Last().BindingContext;
                buttonsInQuestion = room.AnswerButtonsVisibility;
                answered = AccountFixture.Until("tap " + AccountFixture.N(poll, "[ Vero ]"), "[ Falso ] (disabled)");
                // Setting stato_sessione back to 0 returns the room to waiting, so the answer
                // buttons should hide.
                _f.Send("PATCH", session + ".json", "{\"stato_sessione\":0}");
                screen = AccountFixture.Until(null, "Esci");
                buttonsInWaiting = room.AnswerButtonsVisibility;
                leaving = AccountFixture.Until("tap " + AccountFixture.N(screen, "Esci"), "ALERT");
                // Answering "no" keeps the room open; only the second exit, confirmed with "yes",
                // returns to the agenda.
                AccountFixture.Until("no", "Esci");
                AccountFixture.Until("tap " + AccountFixture.N(screen, "Esci"), "ALERT");
                agenda = AccountFixture.Until("yes", "(page AgendaPage)");
            });

            Assert.DoesNotContain("AulaWebPage", refused);
            Assert.True(settings.GetBool(LocalSettingsService.ShowAulaWebDisclaimer));
            Assert.Contains("SondaggioPopupPage", poll);
            // The answer buttons follow the state just received: shown for the question, hidden once the room is back to waiting.
            Assert.True(buttonsInQuestion);
            Assert.False(buttonsInWaiting);
            // The answer given, neither button takes a second one.
            Assert.Contains("[ Vero ] (disabled)", answered);
            Assert.Contains("[ Falso ] (disabled)", answered);
            Assert.Contains("\"esito\":true", _f.Send("GET", session + "/sondaggio/risposte/" + id + ".json", null));
            Assert.Contains("Sei sicuro di voler uscire dalla lezione?", leaving);
            Assert.DoesNotContain("AulaWebPage", agenda);
            // On leaving, the server's list of connected devices shows this device with connesso
            // 0.
            Assert.Contains("\"connesso\":0", _f.Send("GET", session + "/terminali_connessi.json", null));
        }
    }
}
