using PriviMex.Notifications;

namespace PriviMex.GeoLocationDatabase
{
    /// <summary>
    /// The learner's answer to a school's offer: the school, yes or no, and when (Unix
    /// milliseconds).
    /// </summary>
    public class GeoLocationInterestedInEntry
    {
        public int DrivingSchoolId { get; set; }
        public NotificationSettings NotificationSettings { get; set; }
        public bool Interested { get; set; }
        public long Date { get; set; }
    }
}
