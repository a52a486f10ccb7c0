/*
 * Sends app events to Firebase Analytics on Android and keeps the analytics user ID. Each Log
 * method gets the FirebaseAnalytics instance for the activity reported by CrossCurrentActivity. It
 * packs its arguments into an Android Bundle under fixed parameter keys and calls LogEvent with
 * the given event name; LogSharingContent instead uses the fixed name "share". SetUserId stores
 * the ID as text before passing it to Firebase, and GetUserId returns that stored text, which is
 * empty until SetUserId runs. A current activity must be available whenever any of these methods
 * is called.
 */
using System;
using Xamarin.Facebook;
using Firebase.Analytics;
using Xamarin.Forms;
using PriviMex.Dependencies;
using Plugin;
using Android.OS;

namespace PriviMex.Droid.Dependencies
{
    public class AnalyticsEventImplementation : IAnalyticsEvent
    { 
        /// <summary>
        /// Starts empty and changes only through SetUserId; the setter is private, so other code
        /// can only read it, directly or through GetUserId.
        /// </summary>
        public string _userId { get; private set; } = string.Empty;

        public AnalyticsEventImplementation()
        {
            _userId = string.Empty;
        }

        public string GetUserId()
        {
            return _userId;
        }

        public void LogAnswerTime(string eventName, int schedaId, int questionId, string duration, bool isCorrect)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            parameters.PutInt("scheda_id", schedaId);
            parameters.PutInt("question_id", questionId);
            // The duration is stored with PutString, so it reaches Firebase as a text parameter
            // rather than a number; the same holds for the comment and sheet durations below.
            parameters.PutString("millisecond_question_duration", duration);
            parameters.PutBoolean("is_correct", isCorrect);

            analytics.LogEvent(eventName, parameters);
        }

        public void LogCommentEvent(string eventName, int schedaId, int questionId, string duration)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            parameters.PutInt("scheda_id", schedaId);
            parameters.PutInt("question_id", questionId);
            parameters.PutString("millisecond_comment_duration", duration);

            analytics.LogEvent(eventName, parameters);
        }

        public void LogCustomEvent(string eventName, string paramName = "")
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            // With the default empty paramName the event is sent with an empty Bundle; any other
            // value, null included, is stored under content_type.
            if (paramName != String.Empty)
            {
                parameters.PutString("content_type", paramName);
            }

            analytics.LogEvent(eventName, parameters);
        }

        public void LogImageZoomed(string eventName, int schedaId, int questionId, bool isCorrected)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            parameters.PutInt("scheda_id", schedaId);
            parameters.PutInt("question_id", questionId);
            parameters.PutBoolean("sheet_corrected", isCorrected);

            analytics.LogEvent(eventName, parameters);
        }

        public void LogQuestionAudioListen(string eventName, int schedaId, int questionId, int languageId)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            parameters.PutInt("scheda_id", schedaId);
            parameters.PutInt("question_id", questionId);
            parameters.PutInt("language_id", languageId);

            analytics.LogEvent(eventName, parameters);
        }

        public void LogSharingContent(string paramName)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            parameters.PutString("content_type", paramName);

            // The event name is fixed here; only the content_type parameter varies between calls.
            analytics.LogEvent("share", parameters);
        }

        public void LogSheetTotalTime(string eventName, int schedaId, string duration)
        {
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            var parameters = new Bundle();
            parameters.PutInt("scheda_id", schedaId);
            parameters.PutString("millisecond_sheet_duration", duration);

            analytics.LogEvent(eventName, parameters);
        }

        public void SetUserId(int candidateId)
        {
            // For example, candidateId 42 is stored as "42". The field is set before Firebase is
            // called, so GetUserId returns the new ID even if the Firebase call throws.
            _userId = candidateId.ToString();
            var analytics = FirebaseAnalytics.GetInstance(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            analytics.SetUserId(_userId);
        }
    }
}
