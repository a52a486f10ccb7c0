/*
 * Models one lesson session: its ids, title, start time, running state, seats, trainer, location
 * and the current candidate's invite status. An instance starts from sentinel defaults and is then
 * filled from a JSON meeting object, from explicit values, or from an agenda reservation. JSON
 * parsing marks the room invalid and alerts the user when no start time was read. SAulaRoomList
 * relies on IsValid, the running-state checks and IsInRange to pick a room to join.
 */
using System;
using PriviMex.ViewModels;

using Xamarin.Forms;

namespace PriviMex.Util
{
    public class AulaRoom
    {
        /// <summary>
        /// Start of the join window, in minutes before StartTime.
        /// </summary>
        private const int CanJoinBeforeStartTimeMinutes = 30;

        /// <summary>
        /// End of the join window, in minutes after StartTime; IsInRange uses both bounds.
        /// </summary>
        private const int CanJoinAfterStartTimedMinutes = 120;

        public string Id { get; private set; }
        public string LessonTitle { get; private set; }
        public DateTime StartTime { get; private set; }

        public string AulaSessionId { get; private set; }

        internal EMeetingIsRunning IsRunning { get; set; }
        public int InviteStatus { get; private set; }

        public int PostiAula { get; private set; }

        public int PostiLiberi { get; private set; }

        public string Formatore { get; private set; }
        public string Sede { get; private set; }

        public bool IsLessonOnlyInDrivingShool { get; private set; }

        /// <summary>
        /// Only BuildAulaRoomFromJson sets this to false, when no start time was read;
        /// SAulaRoomList drops rooms where it is false.
        /// </summary>
        public bool IsValid { get; private set; } = true;

        /// <summary>
        /// -1 marks the invite status and seat counts as unknown, and DateTime.MinValue is the
        /// sentinel that JSON parsing later checks to decide validity.
        /// </summary>
        public AulaRoom()
        {
            this.Id = string.Empty;
            this.LessonTitle = string.Empty;
            this.AulaSessionId = string.Empty;
            this.StartTime = DateTime.MinValue;
            this.IsRunning = EMeetingIsRunning.NonIniziato;
            this.InviteStatus = -1;
            this.PostiAula = -1;
            this.PostiLiberi = -1;
            this.Formatore = string.Empty;
            this.Sede = string.Empty;
            this.IsLessonOnlyInDrivingShool = false;
        }

        public AulaRoom(ParserJson json, string aulaSessionId) : this()
        {
            this.AulaSessionId = aulaSessionId;
            this.BuildAulaRoomFromJson(json);
        }

        /// <summary>
        /// Builds a room from explicit values. Id stays empty and PostiAula stays -1, and IsValid
        /// stays true whatever start time is passed.
        /// </summary>
        public AulaRoom(string aulaSessionId, string lessonTitle, DateTime lessonStartTime, int postiLiberiInAula, string sede, string formatore, EMeetingIsRunning isRunning, bool isLessonOnlyInDrivingShool) : this()
        {
            this.AulaSessionId = aulaSessionId;
            this.LessonTitle = lessonTitle;
            this.StartTime = lessonStartTime;
            this.PostiLiberi = postiLiberiInAula;
            this.Sede = sede;
            this.Formatore = formatore;
            this.IsRunning = isRunning;
            this.IsLessonOnlyInDrivingShool = isLessonOnlyInDrivingShool;
        }

        private void BuildAulaRoomFromJson(ParserJson json)
        {
            // id_meeting is read without the existence check that every other key below gets.
            this.Id = json.GetStringValue("id_meeting");

            if (json.ChildExist("descrizione_meeting"))
            {
                this.LessonTitle = json.GetStringValue("descrizione_meeting");
            }

            if (json.ChildExist("lezione_in_presenza"))
            {
                this.IsLessonOnlyInDrivingShool = json.GetBoolValue("lezione_in_presenza");
            }

            if (json.ChildExist("posti_aula"))
            {
                this.PostiAula = (int)json.GetIntValue("posti_aula");
            }

            if (json.ChildExist("inizio_lezione"))
            {
                this.StartTime = json.GetDateTimeValue("inizio_lezione");
            }

            if (json.ChildExist("stato_meeting"))
            {
                if (json.Child("stato_meeting").ChildExist("is_running"))
                {
                    // stato_meeting is a nested object, and the integer in is_running maps
                    // directly onto EMeetingIsRunning values.
                    this.IsRunning = (EMeetingIsRunning)(int)json.Child("stato_meeting").GetIntValue("is_running");
                }

                if (json.Child("stato_meeting").ChildExist("posti_liberi"))
                {
                    this.PostiLiberi = (int)json.Child("stato_meeting").GetIntValue("posti_liberi");
                }
                else
                {
                    // With no posti_liberi, every seat counts as free. This depends on posti_aula
                    // having been read above; otherwise the -1 default is copied.
                    this.PostiLiberi = this.PostiAula; 
                }
            }

            if (json.ChildExist("lista_candidati"))
            {
                // lista_candidati is keyed by candidate id as a string, and the current
                // candidate's id selects the entry.
                int inviteStatus = (int)json.Child("lista_candidati").GetIntValue(App.Candidate.GetId().ToString());
                // Codes outside -1..4 are stored as 0.
                this.InviteStatus = this.SetValidInviteStatus(inviteStatus);
            }

            if (json.ChildExist("sede"))
            {
                this.Sede = json.GetStringValue("sede");
            }

            if (json.ChildExist("formatore"))
            {
                this.Formatore = json.GetStringValue("formatore");
            }

            // A missing inizio_lezione leaves the MinValue sentinel. The room is then flagged
            // invalid and an alert names the lesson, using "-" when the title is missing.
            if (this.StartTime == DateTime.MinValue)
            {
                this.IsValid = false;
                string titolo = json.ChildExist("descrizione_meeting") ? json.GetStringValue("descrizione_meeting") : "-";
                string msg = "Non sono riuscito a recuperare i dati della lezione: " + titolo;
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Attenzione", msg, "Chiudi");
            }
        }

        internal bool IsNotStarted()
        {
            return this.IsRunning == EMeetingIsRunning.NonIniziato;
        }

        internal bool IsStarted()
        {
            return this.IsRunning == EMeetingIsRunning.Iniziato;
        }

        internal bool IsTerminated()
        {
            return this.IsRunning == EMeetingIsRunning.Terminato;
        }

        /// <summary>
        /// Accepts -1 to 4 inclusive: 3 is kept, while 7 or -2 become 0.
        /// </summary>
        private int SetValidInviteStatus(int inviteStatus)
        {
            if (inviteStatus >= -1 && inviteStatus <= 4)
            {
                return inviteStatus;
            }

            return 0;
        }

        internal void UpdateInviteStatus(int newInviteStatus)
        {
            this.InviteStatus = newInviteStatus;
        }

        /// <summary>
        /// Copies only the reservation's fields, and leaves Id, IsRunning and both seat counts as
        /// they were.
        /// </summary>
        internal void SetAulaFromAgendaReservation(AgendaReservation item)
        {
            this.AulaSessionId = item.AulaSessionId;
            this.LessonTitle = item.LessonTitle;
            this.StartTime = item.LessonStartTime;
            this.Sede = item.Sede;
            this.Formatore = item.Formatore;
            this.InviteStatus = item.InviteStatus;
        }

        internal void SetInviteStatus(int result)
        {
            this.InviteStatus = result;
        }

        internal bool IsInRange(double deltaTime)
        {
            // The local time is corrected with deltaTime through DateUtil before it is compared.
            DateTime now = DateUtil.ReturnCorrectTimeFromDeltaTime(DateTime.UtcNow.ToLocalTime(), deltaTime);
            // Both ends are inclusive: with StartTime 10:00, any corrected time from 09:30 through
            // 12:00 returns true.
            return now >= this.StartTime.AddMinutes(-CanJoinBeforeStartTimeMinutes) && now <= this.StartTime.AddMinutes(CanJoinAfterStartTimedMinutes);
        }
    }
}
