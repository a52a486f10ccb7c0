using PriviMex.GeoCoordinate;
using PriviMex.Notifications;

namespace PriviMex.GeoLocationDatabase
{
    /// <summary>
    /// What the demo app publishes about itself so nearby schools can find it: name, licence
    /// kind, position, time (Unix milliseconds) and its AppId and push registration.
    /// </summary>
    public class GeolocationEntry
    {
        public string Username { get; set; }
        public int Kid { get; set; }
        public SGeoCoordinate Coordinates { get; set; }
        public long Date { get; set; }
        public NotificationSettings NotificationSettings { get; set; }
    }
}
