/*
 * Persists the app's local settings through Xamarin.Essentials.Preferences, with one static
 * property for each key-and-default pair. Each getter calls Preferences.Get with the key and its
 * typed default, so the default comes back whenever nothing is stored under that key. Each setter
 * calls Preferences.Set, which stores the value under the key. Nothing is held in memory here:
 * every read and write goes to the platform store. LocalSettingsService maps its own public lookup
 * names onto these properties, so the key strings below are the ones actually saved on the device.
 */
namespace PriviMex.SettingsService
{
    /// <summary>
    /// The class has no access modifier, so it is internal and code outside this assembly cannot
    /// call it directly.
    /// </summary>
    static class AppSettings
    {
        /// <summary>
        /// Keys come in pairs with a typed default. The key string is what Preferences stores
        /// under, so changing one leaves values saved under the old key unread, and the getter
        /// returns the default instead.
        /// </summary>
        private const string CandidateIdKey = "CandidateIdKey";
        /// <summary>
        /// CandidateId reads as -1 until a value is stored. CodeId, NewSheetId,
        /// LastServerDownMessageId and NotificationEnabled also start at -1, while the demo contact
        /// ids and the quiz counter start at 0.
        /// </summary>
        private static readonly int CandidateIdKeyDefault = -1;
        private const string CodeIdKey = "CodeIdKey";
        private static readonly int CodeIdKeyDefault = -1;
        private const string NewSheetIdKey = "NewSheetIdKey";
        private static readonly int NewSheetIdDefault = -1;
        private const string LastServerDownMessageIdKey = "LastServerDownMessageIdKey";
        private static readonly int LastServerDownMessageIdDefault = -1;
        /// <summary>
        /// String settings default to string.Empty, so a read before any write yields "" rather
        /// than null.
        /// </summary>
        private const string CurrentFirebaseRegistrationTokenKey = "CurrentFirebaseRegistrationTokenKey";
        private static readonly string CurrentFirebaseRegistrationTokenDefault = string.Empty;
        private const string AppIdKey = "AppIdKey";
        private static readonly string AppIdDefault = string.Empty;
        private const string AvatarKey = "AvatarKey";
        private static readonly string AvatarDefault = string.Empty;
        private const string ShowReviewKey = "ShowReviewKey";
        /// <summary>
        /// ShowReview starts true, and so do AlarmEnabled, VideoResolution, CardboardIsEnabled and
        /// ShowVrDisclaimer; the other bool settings start false.
        /// </summary>
        private static readonly bool ShowReviewDefault = true;
        private const string ReviewFirstShowKey = "ReviewFirstShowKey";
        private static readonly string ReviewFirstShowDefault = string.Empty;
        private const string LastShowKey = "LastShowKey";
        private static readonly string LastShowDefault = string.Empty;
        private const string AlarmValueKey = "AlarmValueKey";
        /// <summary>
        /// The alarm value is plain text: "20:30" comes back until a caller stores another string,
        /// and any stored string is returned unchanged.
        /// </summary>
        private static readonly string AlarmValueDefault = "20:30";
        private const string AlarmEnabledKey = "AlarmEnabledKey";
        private static readonly bool AlarmEnabledDefaultValue = true;
        private const string FirstLoginDoneKey = "FirstLoginDoneKey";
        private static readonly bool FirstLoginDefaultValue = false;
        private const string PrivacyAcceptedkey = "PrivacyAcceptedKey";
        private static readonly bool PrivacyAcceptedDefaultValue = false;
        private const string WhatsNewVersionKey = "WhatsNewVersionKey";
        private static readonly string WhatsNewVersionDefault = string.Empty;
        private const string CurrentReminderTextKey = "CurrentReminderTextKey";
        private static readonly string CurrentReminderTextDefault = string.Empty;
        
        private const string VideoResolutionKey = "VideoResolutionKey";
        private static readonly bool VideoResolutionDefault = true;
        private const string CardboardIsEnabledKey = "CardboardIsEnabledKey";
        private static readonly bool CardboardIsEnabledDefault = true;
        private const string CurrentVersionKey = "CurrentVersionKey";
        private static readonly string CurrentVersionDefault = string.Empty;
        private const string ShowVrDisclaimerKey = "ShowVrDisclaimerKey";
        private static readonly bool ShowVrDisclaimerValue = true;
        private const string AulaInterattivaActiveSessionKey = "AulaInterattivaActiveSessionKey";
        private static readonly string AulaInterattivaActiveSessionDefault = string.Empty;
        
        private const string CalendarEventsKey = "CalendarEventsKey";
        /// <summary>
        /// CalendarEvents defaults to a JSON object with an empty "events" array, so code parsing
        /// this value gets a well-formed document before any calendar data is saved.
        /// </summary>
        private static readonly string CalendarEventsDefault = "{\"events\": []}";

        private const string CalendarToSaveIdKey = "CalendarToSaveIdKey";
        private static readonly string CalendarToSaveIdDefault = string.Empty;

        private const string StartImageSourceKey = "StartImageSourceKey";
        /// <summary>
        /// The default start image is a file name, returned until another source string is stored.
        /// </summary>
        private static readonly string StartImageSourceDefault = "logo_quiz_app_blu.png";
        
        private const string NotificationEnabledKey = "NotificationEnabledKey";
        /// <summary>
        /// NotificationEnabled is an int, not a bool. It returns -1 until something is stored,
        /// which keeps the never-written case apart from a stored 0.
        /// </summary>
        private static readonly int NotificationEnabledDefault = -1;
        
        private const string DemoContactIdKey = "DemoContactIdKey";
        private static readonly int DemoContactIdDefault = 0;
        
        private const string DemoContactIdAnsweredKey = "DemoContactIdAnsweredKey";
        private static readonly int DemoContactIdAnsweredDefault = 0;
        
        private const string DemoContactNotificationEnabledKey = "DemoContactNotificationEnabledKey";
        private static readonly bool DemoContactNotificationEnabledDefault = false;
        
        private const string CustomQuizNotificationEnabledKey = "CustomQuizNotificationEnabledKey";
        private static readonly bool CustomQuizNotificationEnabledDefault = false;
        
        private const string CustomQuizNotificationCountKey = "CustomQuizNotificationCountKey";
        private static readonly int CustomQuizNotificationCountDefault = 0;
        
        private const string AgendaNotificationEnabledKey = "AgendaNotificationEnabledKey";
        private static readonly bool AgendaNotificationEnabledDefault = false;
        private const string AulaNotificationEnabledKey = "AulaNotificationEnabledKey";
        private static readonly bool AulaNotificationEnabledDefault = false;
        
        private const string InfoDemoAcceptedKey = "InfoDemoAcceptedKey";
        private static readonly bool InfoDemoAcceptedDefault = false;

        private const string ShowAulaWebDisclaimerKey = "ShowAulaWebDisclaimerKey";
        private static readonly bool ShowAulaWebDisclaimerDefault = false;

        private const string DontShowAuthInstructionAgainKey = "DontShowAuthInstructionAgainKey";
        private static readonly bool DontShowAuthInstructionAgainDefault = false;

        private const string LastGeolocationTrackingTimeKey = "LastGeolocationTrackingTimeKey";
        /// <summary>
        /// Stored as a long that reads 0 until first written; the unit is whatever the writer uses.
        /// </summary>
        private static readonly long LastGeolocationTrackingTimeDefault = 0;

        private const string CachedLatitudeKey = "CachedLatitudeKey";
        private const string CachedLongitudeKey = "CachedLongitudeKey";
        /// <summary>
        /// Both coordinates default to 0, so an empty cache reads as 0,0 and cannot be told apart
        /// from stored zeros.
        /// </summary>
        private static readonly double CachedLatitudeDefault = 0;
        private static readonly double CachedLongitudeDefault = 0;

        private const string DeltaUTCDateTimeSecondsKey = "DeltaUTCDateTimeSecondsKey";
        /// <summary>
        /// A double that defaults to 0 and is readable through LocalSettingsService.GetDouble.
        /// </summary>
        private static readonly double DeltaUTCDateTimeSecondsDefault = 0;

        private const string MultisedeIdKey = "MultisedeIdKey";
        private static readonly string MultisedeIdDefault = string.Empty;

        /// <summary>
        /// Defaults to an empty string, so it reads "" both before any write and after an empty
        /// string is stored.
        /// </summary>
        public static string MultisedeId
        {
            get => Xamarin.Essentials.Preferences.Get(MultisedeIdKey, MultisedeIdDefault);
            set => Xamarin.Essentials.Preferences.Set(MultisedeIdKey, value);
        }

        /// <summary>
        /// Longitude and latitude are separate keys written by separate setters, so a read between
        /// the two writes sees the new longitude paired with the old latitude.
        /// </summary>
        public static double CachedLongitude
        {
            get => Xamarin.Essentials.Preferences.Get(CachedLongitudeKey, CachedLongitudeDefault);
            set => Xamarin.Essentials.Preferences.Set(CachedLongitudeKey, value);
        }

        /// <summary>
        /// Stored as a double, so fractional seconds survive a round trip.
        /// </summary>
        public static double DeltaUTCDateTimeSeconds
        {
            get => Xamarin.Essentials.Preferences.Get(DeltaUTCDateTimeSecondsKey, DeltaUTCDateTimeSecondsDefault);
            set => Xamarin.Essentials.Preferences.Set(DeltaUTCDateTimeSecondsKey, value);
        }

        public static double CachedLatitude
        {
            get => Xamarin.Essentials.Preferences.Get(CachedLatitudeKey, CachedLatitudeDefault);
            set => Xamarin.Essentials.Preferences.Set(CachedLatitudeKey, value);
        }

        /// <summary>
        /// A long key, so values beyond the int range are kept whole.
        /// </summary>
        public static long LastGeolocationTrackingTime
        {
            get => Xamarin.Essentials.Preferences.Get(LastGeolocationTrackingTimeKey, LastGeolocationTrackingTimeDefault);
            set => Xamarin.Essentials.Preferences.Set(LastGeolocationTrackingTimeKey, value);
        }

        public static bool InfoDemoAccepted
        {
            get => Xamarin.Essentials.Preferences.Get(InfoDemoAcceptedKey, InfoDemoAcceptedDefault);
            set => Xamarin.Essentials.Preferences.Set(InfoDemoAcceptedKey, value);
        }

        public static bool ShowAulaWebDisclaimer
        {
            get => Xamarin.Essentials.Preferences.Get(ShowAulaWebDisclaimerKey, ShowAulaWebDisclaimerDefault);
            set => Xamarin.Essentials.Preferences.Set(ShowAulaWebDisclaimerKey, value);
        }

        public static bool DontShowAuthInstructionAgain
        {
            get => Xamarin.Essentials.Preferences.Get(DontShowAuthInstructionAgainKey, DontShowAuthInstructionAgainDefault);
            set => Xamarin.Essentials.Preferences.Set(DontShowAuthInstructionAgainKey, value);
        }

        /// <summary>
        /// A counter starting at 0. The setter overwrites the stored value, so counting means
        /// reading, adding and writing the total back.
        /// </summary>
        public static int CustomQuizNotificationCount
        {
            get => Xamarin.Essentials.Preferences.Get(CustomQuizNotificationCountKey, CustomQuizNotificationCountDefault);
            set => Xamarin.Essentials.Preferences.Set(CustomQuizNotificationCountKey, value);
        }
        
        /// <summary>
        /// The custom quiz, agenda and aula notification flags are independent bool keys, each
        /// false until written.
        /// </summary>
        public static bool CustomQuizNotificationEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(CustomQuizNotificationEnabledKey, CustomQuizNotificationEnabledDefault);
            set => Xamarin.Essentials.Preferences.Set(CustomQuizNotificationEnabledKey, value);
        }

        public static bool AgendaNotificationEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(AgendaNotificationEnabledKey, AgendaNotificationEnabledDefault);
            set => Xamarin.Essentials.Preferences.Set(AgendaNotificationEnabledKey, value);
        }

        public static bool AulaNotificationEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(AulaNotificationEnabledKey, AulaNotificationEnabledDefault);
            set => Xamarin.Essentials.Preferences.Set(AulaNotificationEnabledKey, value);
        }
        
        /// <summary>
        /// DemoContactNotificationEnabled, DemoContactId and DemoContactIdAnswered are separate
        /// keys, and writing one never changes the others.
        /// </summary>
        public static bool DemoContactNotificationEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(DemoContactNotificationEnabledKey, DemoContactNotificationEnabledDefault);
            set => Xamarin.Essentials.Preferences.Set(DemoContactNotificationEnabledKey, value);
        }
        
        public static int DemoContactIdAnswered
        {
            get => Xamarin.Essentials.Preferences.Get(DemoContactIdAnsweredKey, DemoContactIdAnsweredDefault);
            set => Xamarin.Essentials.Preferences.Set(DemoContactIdAnsweredKey, value);
        }
        
        public static int DemoContactId
        {
            get => Xamarin.Essentials.Preferences.Get(DemoContactIdKey, DemoContactIdDefault);
            set => Xamarin.Essentials.Preferences.Set(DemoContactIdKey, value);
        }

        public static int NotificationEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(NotificationEnabledKey, NotificationEnabledDefault);
            set => Xamarin.Essentials.Preferences.Set(NotificationEnabledKey, value);
        }
        
        public static string StartImageSource
        {
            get => Xamarin.Essentials.Preferences.Get(StartImageSourceKey, StartImageSourceDefault);
            set => Xamarin.Essentials.Preferences.Set(StartImageSourceKey, value);
        }

        public static string CalendarToSaveId
        {
            get => Xamarin.Essentials.Preferences.Get(CalendarToSaveIdKey, CalendarToSaveIdDefault);
            set => Xamarin.Essentials.Preferences.Set(CalendarToSaveIdKey, value);
        }
        
        /// <summary>
        /// The whole events document lives in one string value, so any change means storing the
        /// full JSON again through this setter.
        /// </summary>
        public static string CalendarEvents
        {
            get => Xamarin.Essentials.Preferences.Get(CalendarEventsKey, CalendarEventsDefault);
            set => Xamarin.Essentials.Preferences.Set(CalendarEventsKey, value);
        }

        /// <summary>
        /// Reads "" when no session text has been saved; the value is stored as text like the other
        /// string settings.
        /// </summary>
        public static string AulaInterattivaActiveSession
        {
            get => Xamarin.Essentials.Preferences.Get(AulaInterattivaActiveSessionKey, AulaInterattivaActiveSessionDefault);
            set => Xamarin.Essentials.Preferences.Set(AulaInterattivaActiveSessionKey, value);
        }
        
        public static bool ShowVrDisclaimer
        {
            get => Xamarin.Essentials.Preferences.Get(ShowVrDisclaimerKey, ShowVrDisclaimerValue);
            set => Xamarin.Essentials.Preferences.Set(ShowVrDisclaimerKey, value);
        }
        
        /// <summary>
        /// Defaults to ""; the value is opaque text here, so any parsing or comparison happens in
        /// the caller.
        /// </summary>
        public static string CurrentVersion
        {
            get => Xamarin.Essentials.Preferences.Get(CurrentVersionKey, CurrentVersionDefault);
            set => Xamarin.Essentials.Preferences.Set(CurrentVersionKey, value);
        }
        
        public static bool CardboardIsEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(CardboardIsEnabledKey, CardboardIsEnabledDefault);
            set => Xamarin.Essentials.Preferences.Set(CardboardIsEnabledKey, value);
        }
        
        public static bool VideoResolution
        {
            get => Xamarin.Essentials.Preferences.Get(VideoResolutionKey, VideoResolutionDefault);
            set => Xamarin.Essentials.Preferences.Set(VideoResolutionKey, value);
        }
        
        public static string CurrentReminderText
        {
            get => Xamarin.Essentials.Preferences.Get(CurrentReminderTextKey, CurrentReminderTextDefault);
            set => Xamarin.Essentials.Preferences.Set(CurrentReminderTextKey, value);
        }
        
        public static string WhatsNewVersion
        {
            get => Xamarin.Essentials.Preferences.Get(WhatsNewVersionKey, WhatsNewVersionDefault);
            set => Xamarin.Essentials.Preferences.Set(WhatsNewVersionKey, value);
        }
        
        /// <summary>
        /// Reads false on a fresh install until a caller writes true.
        /// </summary>
        public static bool PrivacyAccepted
        {
            get => Xamarin.Essentials.Preferences.Get(PrivacyAcceptedkey, PrivacyAcceptedDefaultValue);
            set => Xamarin.Essentials.Preferences.Set(PrivacyAcceptedkey, value);
        }

        public static bool FirstLoginDone
        {
            get => Xamarin.Essentials.Preferences.Get(FirstLoginDoneKey, FirstLoginDefaultValue);
            set => Xamarin.Essentials.Preferences.Set(FirstLoginDoneKey, value);
        }

        /// <summary>
        /// Starts true, so the alarm is reported as enabled before any choice is stored; AlarmValue
        /// holds its time text separately.
        /// </summary>
        public static bool AlarmEnabled
        {
            get => Xamarin.Essentials.Preferences.Get(AlarmEnabledKey, AlarmEnabledDefaultValue);
            set => Xamarin.Essentials.Preferences.Set(AlarmEnabledKey, value);
        }

        public static string AlarmValue
        {
            get => Xamarin.Essentials.Preferences.Get(AlarmValueKey, AlarmValueDefault);
            set => Xamarin.Essentials.Preferences.Set(AlarmValueKey, value);
        }

        /// <summary>
        /// LastShow and ReviewFirstShow are strings that stay empty until written; their text
        /// format is set by whoever writes them.
        /// </summary>
        public static string LastShow
        {
            get => Xamarin.Essentials.Preferences.Get(LastShowKey, LastShowDefault);
            set => Xamarin.Essentials.Preferences.Set(LastShowKey, value);
        }

        public static string ReviewFirstShow
        {
            get => Xamarin.Essentials.Preferences.Get(ReviewFirstShowKey, ReviewFirstShowDefault);
            set => Xamarin.Essentials.Preferences.Set(ReviewFirstShowKey, value);
        }

        public static bool ShowReview
        {
            get => Xamarin.Essentials.Preferences.Get(ShowReviewKey, ShowReviewDefault);
            set => Xamarin.Essentials.Preferences.Set(ShowReviewKey, value);
        }

        public static string Avatar
        {
            get => Xamarin.Essentials.Preferences.Get(AvatarKey, AvatarDefault);
            set => Xamarin.Essentials.Preferences.Set(AvatarKey, value);
        }

        /// <summary>
        /// Empty until written, so an unset AppId cannot be told apart from one explicitly stored
        /// as "".
        /// </summary>
        public static string AppId
        {
            get => Xamarin.Essentials.Preferences.Get(AppIdKey, AppIdDefault);
            set => Xamarin.Essentials.Preferences.Set(AppIdKey, value);
        }
        
        /// <summary>
        /// Returns -1 until stored, read and written directly through Preferences.
        /// </summary>
        public static int CandidateId
        {
            get => Xamarin.Essentials.Preferences.Get(CandidateIdKey, CandidateIdKeyDefault);
            set => Xamarin.Essentials.Preferences.Set(CandidateIdKey, value);
        }

        public static int CodeId
        {
            get => Xamarin.Essentials.Preferences.Get(CodeIdKey, CodeIdKeyDefault);
            set => Xamarin.Essentials.Preferences.Set(CodeIdKey, value);
        }
        
        public static int NewSheetId
        {
            get => Xamarin.Essentials.Preferences.Get(NewSheetIdKey, NewSheetIdDefault);
            set => Xamarin.Essentials.Preferences.Set(NewSheetIdKey, value);
        }
        
        /// <summary>
        /// Starts at -1, which is below any non-negative id a caller may store.
        /// </summary>
        public static int LastServerDownMessageId
        {
            get => Xamarin.Essentials.Preferences.Get(LastServerDownMessageIdKey, LastServerDownMessageIdDefault);
            set => Xamarin.Essentials.Preferences.Set(LastServerDownMessageIdKey, value);
        }

        /// <summary>
        /// Token text kept as an opaque string, empty until the first write.
        /// </summary>
        public static string CurrentFirebaseRegistrationToken
        {
            get => Xamarin.Essentials.Preferences.Get(CurrentFirebaseRegistrationTokenKey, CurrentFirebaseRegistrationTokenDefault);
            set => Xamarin.Essentials.Preferences.Set(CurrentFirebaseRegistrationTokenKey, value);
        }
    }
}
