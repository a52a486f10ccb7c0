/*
 * Exposes the values kept by AppSettings through string-keyed, typed getters and setters, as the
 * ILocalSettingsService implementation. Callers pass one of the public constant names. Each Get
 * method compares the key against its own type's names in sequence with string.Equals and returns
 * the matching AppSettings property, falling back to false, 0 or an empty string for a key it does
 * not recognise. Each Set method runs the same comparisons and assigns the matching property,
 * ignoring an unrecognised key without error. The constant values are lookup names only; the
 * strings saved on the device are the separate keys inside AppSettings.
 */
using System;
namespace PriviMex.SettingsService
{
    public class LocalSettingsService : ILocalSettingsService
    {
        /// <summary>
        /// These values are lookup names passed to the Get and Set methods, not storage keys. For
        /// example, "CalendarEvents" selects AppSettings.CalendarEvents, which is saved under
        /// "CalendarEventsKey".
        /// </summary>
        public const string CalendarEvents = "CalendarEvents";
        public const string AulaInterattivaActiveSession = "AulaInterattivaActiveSession";
        public const string ShowVrDisclaimer = "ShowVrDisclaimer";
        public const string CurrentVersion = "CurrentVersion";
        public const string CardboardIsEnabled = "CardboardIsEnabled";
        public const string VideoResolution = "VideoResolution";
        public const string CurrentReminderText = "CurrentReminderText";
        public const string WhatsNewVersion = "WhatsNewVersion";
        public const string PrivacyAccepted = "PrivacyAccepted";
        public const string FirstLoginDone = "FirstLoginDone";
        public const string AlarmEnabled = "AlarmEnabled";
        public const string AlarmValue = "AlarmValue";
        public const string LastShow = "LastShow";
        public const string ReviewFirstShow = "ReviewFirstShow";
        public const string ShowReview = "ShowReview";
        public const string Avatar = "Avatar";
        public const string AppId = "AppId";

        public const string CandidateId = "CandidateId";
        public const string CodeId = "CodeId";
        public const string NewSheetId = "NewSheetId";
        public const string LastServerDownMessageId = "LastServerDownMessageId";
        public const string CurrentFirebaseRegistrationToken = "CurrentFirebaseRegistrationToken";

        /// <summary>
        /// Unlike most lookup names, this one and StartImageSource end in "Key".
        /// </summary>
        public const string CalendarToSaveId = "CalendarToSaveIdKey";

        public const string StartImageSource = "StartImageSourceKey";

        public const string NotificationEnabled = "NotificationEnabled";

        public const string DemoContactId = "DemoContactId";
        public const string DemoContactIdAnswered = "DemoContactIdAnswered";
        
        public const string DemoContactNotificationEnabled = "DemoContactNotificationEnabled";
        public const string CustomQuizNotificationEnabled = "CustomQuizNotificationEnabled";
        public const string AgendaNotificationEnabled = "AgendaNotificationEnabled";
        public const string AulaNotificationEnabled = "AulaNotificationEnabled";
        public const string CustomQuizNotificationCount = "CustomQuizNotificationCount";
        public const string InfoDemoAccepted = "InfoDemoAccepted";

        public const string LastGeolocationTrackingTime = "LastGeolocationTrackingTime";
        
        public const string CachedLongitude = "CachedLongitude";
        public const string CachedLatitude = "CachedLatitude";

        public const string MultisedeId = "MultisedeId";

        public const string ShowAulaWebDisclaimer = "ShowAulaWbDisclaimer";
        public const string DontShowAuthInstructionAgain = "DontShowAuthInstructionAgain";

        public const string DeltaUTCDateTimeSeconds = "DeltaUTCDateTimeSeconds";

        private const bool BoolDefault = false;
        private const int IntDefault = 0;
        private const long LongDefault = 0;
        private const double DoubleDefault = 0;
        /// <summary>
        /// GetString returns this empty string when the key matches none of its names.
        /// </summary>
        private const string StringDefault = "";

        /// <summary>
        /// Checks the key against each bool lookup name in turn with case-sensitive ordinal
        /// string.Equals, and the first match returns the AppSettings property, read live from
        /// Preferences. A null key throws NullReferenceException at the first Equals call. Example:
        /// GetBool("AlarmEnabled") returns true before anything is stored, taken from the
        /// AppSettings default.
        /// </summary>
        public bool GetBool(string key)
        {
            // Inside this class an unqualified name such as ShowVrDisclaimer means the string
            // constant here, while AppSettings.ShowVrDisclaimer is the stored value.
            if (key.Equals(ShowVrDisclaimer))
            {
                return AppSettings.ShowVrDisclaimer;
            }

            if (key.Equals(CardboardIsEnabled))
            {
                return AppSettings.CardboardIsEnabled;
            }

            if (key.Equals(VideoResolution))
            {
                return AppSettings.VideoResolution;
            }

            if (key.Equals(PrivacyAccepted))
            {
                return AppSettings.PrivacyAccepted;
            }

            if (key.Equals(FirstLoginDone))
            {
                return AppSettings.FirstLoginDone;
            }

            if (key.Equals(AlarmEnabled))
            {
                return AppSettings.AlarmEnabled;
            }

            if (key.Equals(ShowReview))
            {
                return AppSettings.ShowReview;
            }
            
            if (key.Equals(DemoContactNotificationEnabled))
            {
                return AppSettings.DemoContactNotificationEnabled;
            }
            
            if (key.Equals(CustomQuizNotificationEnabled))
            {
                return AppSettings.CustomQuizNotificationEnabled;
            }
            
            if (key.Equals(AgendaNotificationEnabled))
            {
                return AppSettings.AgendaNotificationEnabled;
            }

            if (key.Equals(AulaNotificationEnabled))
            {
                return AppSettings.AulaNotificationEnabled;
            }
            
            if (key.Equals(InfoDemoAccepted))
            {
                return AppSettings.InfoDemoAccepted;
            }

            if (key.Equals(ShowAulaWebDisclaimer))
            {
                return AppSettings.ShowAulaWebDisclaimer;
            }

            if (key.Equals(DontShowAuthInstructionAgain))
            {
                return AppSettings.DontShowAuthInstructionAgain;
            }

            // Any other key gives false, including a valid name of another type such as
            // "CandidateId".
            return false;
        }

        /// <summary>
        /// Only the two cached coordinates and DeltaUTCDateTimeSeconds are readable here, and each
        /// returns 0 from AppSettings until written.
        /// </summary>
        public double GetDouble(string key)
        {
            if (key.Equals(LocalSettingsService.CachedLatitude))
            {
                return AppSettings.CachedLatitude;
            }
        
            if (key.Equals(CachedLongitude))
            {
                return AppSettings.CachedLongitude;
            }
        
            if (key.Equals(DeltaUTCDateTimeSeconds))
            {
                return AppSettings.DeltaUTCDateTimeSeconds;
            }

            // Unknown keys return 0, the same as an unset coordinate, so the result alone does not
            // show whether the key was recognised.
            return 0;
        }

        /// <summary>
        /// Uses the same sequential lookup over the int settings. CandidateId, CodeId, NewSheetId,
        /// LastServerDownMessageId and NotificationEnabled give -1 when unset, and the others give
        /// 0.
        /// </summary>
        public int GetInt(string key)
        {
            if (key.Equals(CandidateId))
            {
                return AppSettings.CandidateId;
            }

            if (key.Equals(CodeId))
            {
                return AppSettings.CodeId;
            }

            if (key.Equals(NewSheetId))
            {
                return AppSettings.NewSheetId;
            }

            if (key.Equals(LastServerDownMessageId))
            {
                return AppSettings.LastServerDownMessageId;
            }

            // NotificationEnabled is looked up only as an int, so GetBool("NotificationEnabled")
            // falls through to false whatever is stored.
            if (key.Equals(NotificationEnabled))
            {
                return AppSettings.NotificationEnabled;
            }

            if (key.Equals(DemoContactId))
            {
                return AppSettings.DemoContactId;
            }

            if (key.Equals(DemoContactIdAnswered))
            {
                return AppSettings.DemoContactIdAnswered;
            }

            if (key.Equals(CustomQuizNotificationCount))
            {
                return AppSettings.CustomQuizNotificationCount;
            }

            // An unrecognised key gives 0, which is also a legitimate stored value, while unset
            // ids of the first group give -1.
            return 0;
        }

        /// <summary>
        /// LastGeolocationTrackingTime is the only long setting; any other key returns 0.
        /// </summary>
        public long GetLong(string key)
        {
            if (key.Equals(LocalSettingsService.LastGeolocationTrackingTime))
            {
                return AppSettings.LastGeolocationTrackingTime;
            }
       
            return 0;
        }

        /// <summary>
        /// Walks the string lookup names in order and returns the matching AppSettings value. For
        /// example, GetString("AlarmValue") returns "20:30" until another string is stored.
        /// </summary>
        public string GetString(string key)
        {
            if (key.Equals(CalendarEvents))
            {
                return AppSettings.CalendarEvents;
            }

            if (key.Equals(AulaInterattivaActiveSession))
            {
                return AppSettings.AulaInterattivaActiveSession;
            }

            if (key.Equals(CurrentVersion))
            {
                return AppSettings.CurrentVersion;
            }

            if (key.Equals(CurrentReminderText))
            {
                return AppSettings.CurrentReminderText;
            }

            if (key.Equals(WhatsNewVersion))
            {
                return AppSettings.WhatsNewVersion;
            }

            if (key.Equals(AlarmValue))
            {
                return AppSettings.AlarmValue;
            }

            if (key.Equals(LastShow))
            {
                return AppSettings.LastShow;
            }

            if (key.Equals(ReviewFirstShow))
            {
                return AppSettings.ReviewFirstShow;
            }

            if (key.Equals(LocalSettingsService.Avatar))
            {
                return AppSettings.Avatar;
            }

            if (key.Equals(AppId))
            {
                return AppSettings.AppId;
            }

            if (key.Equals(CurrentFirebaseRegistrationToken))
            {
                return AppSettings.CurrentFirebaseRegistrationToken;
            }

            // Matches only "CalendarToSaveIdKey", so passing "CalendarToSaveId" falls through to
            // the empty default; StartImageSource below works the same way.
            if (key.Equals(CalendarToSaveId))
            {
                return AppSettings.CalendarToSaveId;
            }

            if (key.Equals(StartImageSource))
            {
                return AppSettings.StartImageSource;
            }

            if (key.Equals(MultisedeId))
            {
                return AppSettings.MultisedeId;
            }

            return StringDefault;
        }

        /// <summary>
        /// No branch returns early, but the lookup names are all distinct, so at most one
        /// assignment runs. A key matching none is dropped without error, so a misspelt name loses
        /// the write silently.
        /// </summary>
        public void SetBool(string key, bool value)
        {
            if (key.Equals(ShowVrDisclaimer))
            {
                AppSettings.ShowVrDisclaimer = value;
            }

            if (key.Equals(CardboardIsEnabled))
            {
                AppSettings.CardboardIsEnabled = value;
            }

            if (key.Equals(VideoResolution))
            {
                AppSettings.VideoResolution = value;
            }

            if (key.Equals(PrivacyAccepted))
            {
                AppSettings.PrivacyAccepted = value;
            }

            if (key.Equals(FirstLoginDone))
            {
                AppSettings.FirstLoginDone = value;
            }

            if (key.Equals(AlarmEnabled))
            {
                AppSettings.AlarmEnabled = value;
            }

            if (key.Equals(ShowReview))
            {
                AppSettings.ShowReview = value;
            }

            if (key.Equals(DemoContactNotificationEnabled))
            {
                AppSettings.DemoContactNotificationEnabled = value;
            }

            if (key.Equals(CustomQuizNotificationEnabled))
            {
                AppSettings.CustomQuizNotificationEnabled = value;
            }
            
            if (key.Equals(AgendaNotificationEnabled))
            {
                AppSettings.AgendaNotificationEnabled = value;
            }

            if (key.Equals(AulaNotificationEnabled))
            {
                AppSettings.AulaNotificationEnabled = value;
            }

            if (key.Equals(InfoDemoAccepted))
            {
                AppSettings.InfoDemoAccepted = value;
            }

            if (key.Equals(ShowAulaWebDisclaimer))
            {
                AppSettings.ShowAulaWebDisclaimer = value;
            }

            if (key.Equals(DontShowAuthInstructionAgain))
            {
                AppSettings.DontShowAuthInstructionAgain = value;
            }
        }
        
        /// <summary>
        /// Writes only the cached latitude and longitude; a call with any other key changes
        /// nothing.
        /// </summary>
        public void SetDouble(string key, double value)
        {
            if (key.Equals(LocalSettingsService.CachedLatitude))
            {
                AppSettings.CachedLatitude = value;
            }
        
            if (key.Equals(LocalSettingsService.CachedLongitude))
            {
                AppSettings.CachedLongitude = value;
            }
        }

        /// <summary>
        /// Each matched key writes straight through to Preferences via AppSettings, so the next
        /// GetInt with the same key returns the new value.
        /// </summary>
        public void SetInt(string key, int value)
        {
            if (key.Equals(CandidateId))
            {
                AppSettings.CandidateId = value;
            }
  
            if (key.Equals(CodeId))
            {
                AppSettings.CodeId = value;
            }
          
            if (key.Equals(NewSheetId))
            {
                AppSettings.NewSheetId = value;
            }
        
            if (key.Equals(LastServerDownMessageId))
            {
                AppSettings.LastServerDownMessageId = value;
            }

            if (key.Equals(NotificationEnabled))
            {
                AppSettings.NotificationEnabled = value;
            }

            if (key.Equals(DemoContactId))
            {
                AppSettings.DemoContactId = value;
            }

            if (key.Equals(DemoContactIdAnswered))
            {
                AppSettings.DemoContactIdAnswered = value;
            }

            if (key.Equals(CustomQuizNotificationCount))
            {
                AppSettings.CustomQuizNotificationCount = value;
            }
        }

        /// <summary>
        /// Only LastGeolocationTrackingTime is writable as a long; other keys are ignored.
        /// </summary>
        public void SetLong(string key, long value)
        {
            if (key.Equals(LocalSettingsService.LastGeolocationTrackingTime))
            {
                AppSettings.LastGeolocationTrackingTime = value;
            }
        }

        /// <summary>
        /// Accepts the same fourteen lookup names that GetString reads, so a string written here
        /// can be read back with the same name.
        /// </summary>
        public void SetString(string key, string value)
        {
            if (key.Equals(CalendarEvents))
            {
                AppSettings.CalendarEvents = value;
            }

            if (key.Equals(AulaInterattivaActiveSession))
            {
                AppSettings.AulaInterattivaActiveSession = value;
            }

            if (key.Equals(CurrentVersion))
            {
                AppSettings.CurrentVersion = value;
            }

            if (key.Equals(CurrentReminderText))
            {
                AppSettings.CurrentReminderText = value;
            }

            if (key.Equals(WhatsNewVersion))
            {
                AppSettings.WhatsNewVersion = value;
            }

            if (key.Equals(AlarmValue))
            {
                AppSettings.AlarmValue = value;
            }

            if (key.Equals(LastShow))
            {
                AppSettings.LastShow = value;
            }

            if (key.Equals(ReviewFirstShow))
            {
                AppSettings.ReviewFirstShow = value;
            }

            if (key.Equals(LocalSettingsService.Avatar))
            {
                AppSettings.Avatar = value;
            }

            if (key.Equals(AppId))
            {
                AppSettings.AppId = value;
            }

            if (key.Equals(CurrentFirebaseRegistrationToken))
            {
                AppSettings.CurrentFirebaseRegistrationToken = value;
            }

            if (key.Equals(CalendarToSaveId))
            {
                AppSettings.CalendarToSaveId = value;
            }

            if (key.Equals(StartImageSource))
            {
                AppSettings.StartImageSource = value;
            }

            if (key.Equals(MultisedeId))
            {
                AppSettings.MultisedeId = value;
            }
        }
    }
}
