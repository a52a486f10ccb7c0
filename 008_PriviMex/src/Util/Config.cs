/*
 * Gathers app-wide constants: service base addresses, numeric thresholds, the key names used to
 * look up Remote Config values, and two interactive-lecture version objects. Its one method,
 * BuildTicket, formats candidate and device identifiers into one line of text.
 */
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using PriviMex.Model.Entities.Candidate;
using PriviMex.RealtimeDatabase;

namespace PriviMex.Util
{
    public static class Config
    {
        public const string BaseUri = "http://mobilemgr.example";
        public const string BaseUriHTTPS = "https://mobilemgr.example";
        public const string DravofenKey = "<SERVICE_KEY>";
        public const string BaseLocalStreamingServiceUrl = "https://dataproviderlocal.example/dataprovider.dll/bbb/";
        public const string BaseEmanueleStreamingServiceUrl = "http://dataprovider.example:8080/dataprovider.dll/bbb/";
        public const string BaseMilanoStreamingServiceUrl = "http://dataprovider.example/dataprovider.dll/bbb/";
        public const int VERSION_FOR_DISPLAY_WHATS_NEW = 200000143;
        /// <summary>
        /// Measured in DateTime ticks. PopupReview compares it with the difference between
        /// DateTime.Now.Ticks and its stored tick count.
        /// </summary>
        public const long POPUP_DELAY = 6048000000000;
        public const int MIN_SHEETS_FOR_DISPLAY_POPUP = 5;
        public const int QUIZ_REMINDER = 78000;
        public const int CONSTANT_FOR_SECOND_REMINDER = 100000;

        // Remote Config Server
        public const string SERVER_DOWN_MESSAGE_KEY = "server_down_message";
        /// <summary>
        /// Like the key above, this constant and the others down to LOGIN_CHECK are lookup names,
        /// not setting values. Changing one of these strings changes which remote entry is read.
        /// </summary>
        public const string SERVER_DOWN_MESSAGE_ID_KEY = "server_down_message_id";
        public const string SERVER_DOWN_ENABLED_KEY = "server_down_enabled";

        // Remote Config ForceUpdate
        public const string FORCE_UPDATE_REQUIRED_KEY = "force_update_required";

        public const string FORCE_UPDATE_CURRENT_VERSION_KEY = "force_update_current_version";
        public const string FORCE_UPDATE_STORE_URL_KEY = "force_update_store_url";
        public const string FORCE_UPDATE_MESSAGE_KEY = "force_update_message";

        // Remote Config server Maintenance
        public const string SERVER_MAINTENANCE_ENABLED_KEY = "server_maintenance_enabled";

        public const string SERVER_MAINTENANCE_MESSAGE_KEY = "server_maintenance_message";

        // Remote Config max video for demo
        public const string DEMO_VIDEO_MAX_COUNT_KEY = "demo_video_max_count";

        // Remote Config Geolocation
        public const string MIN_GEOLOCATION_DISTANCE_IN_METERS = "min_geolocation_distance_in_meters";
        /// <summary>
        /// This constant and the distance constant above are key names. GeolocationTrackingInterval
        /// below is an actual value in milliseconds, declared as long.
        /// </summary>
        public const string GEOLOCATION_TRACKING_INTERVAL_IN_MILLISEC = "geolocation_tracking_interval_in_millisec";
        public const long GeolocationTrackingInterval = 21600000;
        // 21.600.000 (6 ore * 60 minuti * 60 secondi * 1000 millisecondi)

        // Remote Config App Version 
        public const string AGENDA_MIN_VERSION_REQUIRED = "agenda_min_version_required";
		public const string AULA_MIN_VERSION_REQUIRED = "aula_min_version_required";
		public const string QUIZ_MIN_VERSION_REQUIRED = "quiz_min_version_required";
		public const string VIDEO_MIN_VERSION_REQUIRED = "video_min_version_required";
		public const string LOGIN_CHECK = "login_check";

		/// <summary>
		/// These fields are public, static and not readonly, so any code can replace these
		/// instances. Both start at (1, 1).
		/// </summary>
		public static VersioneAulaInterattiva versioneAppAulaInterattiva = new VersioneAulaInterattiva(1, 1);
		public static VersioneAulaInterattiva versioneAppAutenticazione = new VersioneAulaInterattiva(1, 1);

		/// <summary>
		/// Returns one line with a CRLF on both sides. It joins the candidate id, driving-school
		/// id, app version, device model, device name and OS version with '::'.
		/// CrossDeviceInfo.Current is read directly, so the device fields come from the running
		/// device, not from the parameter.
		/// </summary>
		public static string BuildTicket(ICandidate candidate)
        {
            return $"\r\nTicketNumber: {candidate.GetId()}::{candidate.GetDrivingSchoolId()}::{CrossDeviceInfo.Current.AppVersion}::{CrossDeviceInfo.Current.Model}::{CrossDeviceInfo.Current.DeviceName}::{CrossDeviceInfo.Current.Version}\r\n";
        }
    }
}
