using System;

namespace PriviMex.AgendaGuide
{
    /// <summary>
    /// A driving lesson booked in the school's agenda, as read from its reservation node.
    /// </summary>
    public class Reservation
    {
        public int Id { get; set; }
        public long AgendaId { get; set; }
        public long Duration { get; set; }
        public long ObligatoryId { get; set; }
        public bool NotDone { get; set; }
        public string Notes { get; set; }
        public bool PublicNote { get; set; }
        public Instructor Instructor { get; set; }
        public Vehicle Vehicle { get; set; }
        public DateTime StartTime { get; set; }
    }
}
