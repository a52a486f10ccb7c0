/*
 * Wraps one agenda entry built either from a driving-lesson reservation or from a classroom room,
 * and TipoEvento records which of the two it is. Each constructor fills only the fields its source
 * has. Guide entries leave the classroom fields at their defaults, and classroom entries leave Id,
 * Instructor, Vehicle and the other reservation fields unset. The PropertyName constants give each
 * property's name as a string.
 */
using System;

namespace PriviMex.ViewModels
{
    public class AgendaReservation : AgendaGuide.Reservation
    {
        public const string TipoEventoPropertyName = "TipoEvento";
        public ETipoEvento TipoEvento { get; set; }

        public const string MeetingIdPropertyName = "MeetingId";
        public string MeetingId { get; private set; }

        public const string LessonTitlePropertyName = "LessonTitle";
        public string LessonTitle { get; private set; }

        public const string AulaSessionIdPropertyName = "AulaSessionId";
        public string AulaSessionId { get; private set; }

        public const string IsRunningPropertyName = "IsRunning";
        public EMeetingIsRunning IsRunning { get; private set; }

        public const string InviteStatusPropertyName = "InviteStatus";
        public int InviteStatus { get; private set; }

        public const string LessonStartTimePropertyName = "LessonStartTime";
        public DateTime LessonStartTime { get; set; }

        public const string ImageEventPropertyName = "ImageEvent";
        public string ImageEvent { get; set; }

        public const string PostiLiberiInAulaPropertyName = "PostiLiberiInAula";
        public int PostiLiberiInAula { get; private set; }

        public const string IsLessonOnlyInDrivingShoolPropertyName = "IsLessonOnlyInDrivingShool";
        public bool IsLessonOnlyInDrivingShool { get; set; }

        public const string FormatorePropertyName = "Formatore";
        public string Formatore { get; private set; }

        public const string SedePropertyName = "Sede";
        public string Sede { get; private set; }

        /// <summary>
        /// Copies the reservation's fields one by one and marks the entry as a guide with its own
        /// icon. LessonStartTime stays at the DateTime default here, while the inherited StartTime
        /// carries the reservation time.
        /// </summary>
        public AgendaReservation(AgendaGuide.Reservation reservation)
        {
            TipoEvento = ETipoEvento.Guida;
            Id = reservation.Id;
            Duration = reservation.Duration;
            AgendaId = reservation.AgendaId;
            ObligatoryId = reservation.ObligatoryId;
            Instructor = reservation.Instructor;
            Vehicle = reservation.Vehicle;
            NotDone = reservation.NotDone;
            Notes = reservation.Notes;
            PublicNote = reservation.PublicNote;
            StartTime = reservation.StartTime;
            ImageEvent = "ic_guida_tonda.png";
            // Guide entries get -1 rather than being left at 0, so their InviteStatus never
            // matches the default value.
            InviteStatus = -1;
        }

        public AgendaReservation(Util.AulaRoom aulaRoom)
        {
            TipoEvento = ETipoEvento.Aula;
            MeetingId = aulaRoom.Id;
            LessonStartTime = aulaRoom.StartTime;
            LessonTitle = aulaRoom.LessonTitle;
            IsRunning = aulaRoom.IsRunning;
            InviteStatus = aulaRoom.InviteStatus;
            ImageEvent = "ic_dravofen_meet_tonda.png";
            // The room start time goes into both LessonStartTime and the inherited StartTime, so
            // the two hold the same value for classroom entries.
            StartTime = aulaRoom.StartTime;
            AulaSessionId = aulaRoom.AulaSessionId;
            PostiLiberiInAula = aulaRoom.PostiLiberi;
            Formatore = aulaRoom.Formatore;
            Sede = aulaRoom.Sede;
            IsLessonOnlyInDrivingShool = aulaRoom.IsLessonOnlyInDrivingShool;
        }

        /// <summary>
        /// Leaves every property at its default, including TipoEvento and an InviteStatus of 0.
        /// </summary>
        public AgendaReservation()
        {
        }
    }
}
