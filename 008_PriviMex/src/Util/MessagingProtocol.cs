/*
 * Defines string identifiers for messages passed between parts of the app, grouped by area: pages,
 * external apps, Firebase connection and chat, account sign-up, video streaming and questions.
 * Anything matching a message compares these values. Every value here is distinct, and keeping
 * them distinct stops one message from being taken for another.
 */
namespace PriviMex.Util
{
    public class MessagingProtocol
    {
        // Main Pages
        public const string OpenAccountSettingsPage = "OpenAccountSettingsPage";

        public const string OpenDrivingSchoolPage = "OpenDrivingSchoolPage";

        public const string SwitchLanguageCompleted = "SwitchLanguageCompleted";

        public const string SwitchCodeCompleted = "SwitchCodeCompleted";

        public const string GeolocationNeedsUpdate = "GeolocationNeedsUpdate";

        // External App Request
        public const string GoogleCalendarReady = "GoogleCalendarReady";

        // Firebase
        public const string ConnectionFailed = "ConnectionFailed";

        /// <summary>
        /// Failure, refusal and grant are three separate messages, so a listener for one does not
        /// receive the others.
        /// </summary>
        public const string ConnectionNotGranted = "ConnectionNotGranted";

        public const string ConnectionGranted = "ConnectionGranted";

        public const string ChatDeleted = "ChatDeleted";

        public const string ContactUpdate = "ContactUpdate";

        public const string NewSelfMessage = "NewSelfMessage";

        public const string NewMessage = "NewMessage";

        public const string UpdateStatus = "UpdateStatus";

        public const string MessagesListLessRecentReceived = "MessagesListLessRecentReceived";

        public const string MessagesListReceived = "MessagesListReceived";

        public const string ConnectionClose = "ConnectionClose";

        public const string LocalNotification = "LocalNotification";

        public const string LocalGroupNotification = "LocalGroupNotification";

        // Account messages
        public const string SignUpMailCompleted = "SignUpMailCompleted";

        public const string SignUpAccountCompleted = "SignUpAccountCompleted";

        public const string SignUpUsernameValidationCompleted = "SignUpUsernameValidationCompleted";

        /// <summary>
        /// The value does not follow the constant's name: DemoWizardGoAhead is
        /// "DemoUsernameValidationCompleted".
        /// </summary>
        public const string DemoWizardGoAhead = "DemoUsernameValidationCompleted";

        public const string ImageCropped = "ImageCropped";

        // Video Streaming
        public const string Back = "back";

        /// <summary>
        /// Back and the values that follow use lower camel case, except TrackPosition, which is
        /// capitalised like the rest of the class.
        /// </summary>
        public const string StopVideo = "stopVideo";

        public const string ResumeVideo = "resumeVideo";

        public const string SeekVideo = "seekVideo";

        public const string PauseVideo = "pauseVideo";

        public const string MuteAudio = "muteAudio";

        public const string PlayerReady = "playerReady";

        public const string VideoWidgetClosing = "videoWidgetClosing";

        public const string TrackPosition = "TrackPosition";

        // Questions
        public const string Notification = "Notification";

        public const string HomeNotification = "HomeNotification";

        public const string SwitchManager = "SwitchManager";
    }
}
