/*
 * Contract for logging analytics events, from shares and custom events to quiz measures keyed by
 * sheet and question ids, with durations passed as strings.
 */
namespace PriviMex.Dependencies
{
    public interface IAnalyticsEvent
    {
        void LogSharingContent(string paramName);

        void LogCustomEvent(string eventName, string paramName = "");

        void LogCommentEvent(string eventName, int schedaId, int questionId, string duration);

        void LogImageZoomed(string eventName, int schedaId, int questionId, bool isCorrected);

        void LogQuestionAudioListen(string eventName, int schedaId, int questionId, int languageId);

        void LogSheetTotalTime(string eventName, int schedaId, string duration);

        void LogAnswerTime(string eventName, int schedaId, int questionId, string duration, bool isCorrect);

        /// <summary>
        /// The user id goes in as an int but comes back as a string from GetUserId.
        /// </summary>
        void SetUserId(int candidateId);

        string GetUserId();
    }
}
