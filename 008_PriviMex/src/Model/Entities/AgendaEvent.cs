/*
 * Turns one agenda reservation into the flat object an agenda row binds to: the constructor copies
 * each reservation value into the settable property of the same name, so the row has no logic of
 * its own.
 */
using System;
using PriviMex.AgendaGuide;
using PriviMex.ViewModels;

namespace PriviMex.Model.Entities
{
    /// <summary>
    /// One row of the agenda list: a driving lesson or a classroom meeting, with its values in the
    /// types the agenda cell shows.
    /// </summary>
    public class AgendaEvent
    {
        public DateTime StartTime { get; set; }
        public string Notes { get; set; }
        public Vehicle Vehicle { get; set; }
        public Instructor Instructor { get; set; }
        public ETipoEvento TipoEvento { get; set; }
        public string ImageEvent { get; set; }
        public string LessonTitle { get; set; }
        public DateTime LessonStartTime { get; set; }
        public string AulaSessionId { get; set; }
        public EMeetingIsRunning IsRunning { get; set; }
        public int InviteStatus { get; set; }
        public string Formatore { get; set; }
        public string Sede { get; set; }
        public int PostiLiberiInAula { get; set; }
        public int Duration { get; set; }
        public bool IsLessonOnlyInDrivingShool { get; set; }

        /// <summary>
        /// Every property of reservation is read, so a null reservation throws
        /// NullReferenceException on the first assignment; no value is checked or defaulted.
        /// </summary>
        public AgendaEvent(AgendaReservation reservation)
        {
            StartTime = reservation.StartTime;
            Notes = reservation.Notes;
            Vehicle = reservation.Vehicle;
            Instructor = reservation.Instructor;
            TipoEvento = reservation.TipoEvento;
            ImageEvent = reservation.ImageEvent;
            LessonTitle = reservation.LessonTitle;
            LessonStartTime = reservation.LessonStartTime;
            AulaSessionId = reservation.AulaSessionId;
            IsRunning = reservation.IsRunning;
            InviteStatus = reservation.InviteStatus;
            Formatore = reservation.Formatore;
            Sede = reservation.Sede;
            PostiLiberiInAula = reservation.PostiLiberiInAula;
            // The only conversion: the reservation's Duration goes through an explicit int cast,
            // which can lose part of the value.
            Duration = (int)reservation.Duration;
            IsLessonOnlyInDrivingShool = reservation.IsLessonOnlyInDrivingShool;
        }
    }
}
