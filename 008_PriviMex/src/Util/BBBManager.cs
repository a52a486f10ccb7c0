/*
 * Joins a meeting on the selected server. BBBManager sends a joinAsAttendee GET through the
 * app-wide HTTP client and returns the parsed JSON, or null. It can then turn that JSON into a
 * BBBMeeting. A BBBMeeting holds the session id and token, reports whether they are usable, and
 * builds the redirect address that opens the session. Each request kind carries a counter taken
 * from the shared client, and the join counter rises after each join response arrives.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace PriviMex.Util
{
    public class BBBManager
    {
        /// <summary>
        /// Appended straight after App.SelectedBBBServer, with no separator added between them.
        /// </summary>
        private const string JoinMethod = "joinAsAttendee?";
        private const string AndChar = "&";

        private string _meetingId;
        private string _username;
        private string _userId;
        private string _counterJoinAsAttendee = "counter-join-as-attendee=";

        /// <summary>
        /// These values go unchanged into the query string that BuildParams assembles.
        /// </summary>
        public BBBManager(string meetingId, string username, string userId)
        {
            this._meetingId = meetingId;
            this._username = username;
            this._userId = userId;
        }

        /// <summary>
        /// This form leaves the meeting id, name and user id null; BuildMeetingFromJson reads none
        /// of them.
        /// </summary>
        public BBBManager() { }

        public async Task<JObject> RequestMeeting()
        {
            // Runs the request on the thread pool; the result is whatever RequestJoinJson yields,
            // including null.
            return await Task.Run(async () => {
                JObject result = await RequestJoinJson();
                return result;
            });
        }

        private async Task<JObject> RequestJoinJson()
        {
            JObject json = null;
            // The current join counter goes into the query before the call: counter 0 ends the
            // query with counter-join-as-attendee=0, and the next request sends 1.
            var requestUriString = App.SelectedBBBServer + JoinMethod + BuildParams(App.AulaHttpController.Value.CounterJoin);

            var httpResponseMessage = await App.AulaHttpController.Value.GetAsync(requestUriString);

            // Incremented once the response arrives, whatever its status; if GetAsync throws, the
            // counter keeps its old value.
            App.AulaHttpController.Value.CounterJoin++;

            // Any status other than 200 OK leaves json null, so callers must handle a null result.
            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                var responseReader = new StreamReader(await httpResponseMessage.Content.ReadAsStreamAsync());
                var streamContent = responseReader.ReadToEnd();
                json = JObject.Parse(streamContent);
            }
            return json;
        }

        private string BuildParams(long counter)
        {
            // Parameters come in the order key, meeting-id, username, user-id, counter, each
            // joined by &.
            return BaseKeyValue() + AndChar + MeetingKeyValue() + AndChar + UsernameKeyValue() + AndChar + UserIdKeyValue() + AndChar + _counterJoinAsAttendee + counter.ToString();
        }

        private string BaseKeyValue()
        {
            return "key=YOUR_API_KEY";
        }

        private string MeetingKeyValue()
        {
            return "meeting-id=" + this._meetingId;
        }

        private string UsernameKeyValue()
        {
            return "username=" + this._username;
        }

        private string UserIdKeyValue()
        {
            return "user-id=" + this._userId;
        }

        public BBBMeeting BuildMeetingFromJson(ParserJson Json)
        {
            var bbbMeeting = new BBBMeeting();
            // The meeting is filled only when response.returncode is SUCCESS; any other value
            // returns an empty BBBMeeting whose IsValid is false.
            var returncode = Json.Child("response").GetStringValue("returncode");
            if (returncode == "SUCCESS")
            {
                bbbMeeting.returncode = returncode;
                // session_id is read from the top level of the JSON, while session_token is read
                // from under response.
                bbbMeeting.session_id = Json.GetStringValue("session_id");
                bbbMeeting.session_token = Json.Child("response").GetStringValue("session_token");
            }

            return bbbMeeting;
        }
    }

    /// <summary>
    /// Holds the session data returned by a join and builds the follow-up redirect address.
    /// </summary>
    public class BBBMeeting
    {
        private string IsRunningMethod = "/isRunning?";
        private string _counterRedirect = "&counter-redirect=";
        public string session_id { get; set; }
        public string session_token { get; set; }
        public string returncode { get; set; }
        public string messageKey { get; set; }
        public string message { get; set; }
        public string meeting_id { get; set; }
        public string user_id { get; set; }
        public string guestStatus { get; set; }
        public string url { get; set; }

        public BBBMeeting() {}

        public BBBMeeting(string sessionId, string sessionToken)
        {
            this.session_id = sessionId;
            this.session_token = sessionToken;
        }

        /// <summary>
        /// roomId is sent as meeting-id, and the redirect counter comes from the caller rather than
        /// from this object.
        /// </summary>
        internal string GetUrl(string roomId, long counterRedirect)
        {
            return App.SelectedBBBServer + "redirect?key=YOUR_API_KEY"
                + "&session-token=" + this.session_token
                + "&session-id=" + this.session_id
                + "&meeting-id=" + roomId
                + _counterRedirect + counterRedirect.ToString();
        }

        internal bool IsValid()
        {
            // All three must hold: a non-empty session id, a non-empty token, and a returncode of
            // exactly SUCCESS.
            return !string.IsNullOrEmpty(this.session_id) && !string.IsNullOrEmpty(this.session_token) && this.returncode == "SUCCESS";
        }

        /// <summary>
        /// Returns true only when response.returncode in the given JSON text equals SUCCESS.
        /// </summary>
        private bool IsRunning(string currentResponse)
        {
            var parser = new ParserJson(currentResponse);
            var returncode = parser.Child("response").GetStringValue("returncode");
            if (returncode != "SUCCESS")
            {
                return false;
            }
            return true;
        }

        private string BaseKeyValue()
        {
            return "key=YOUR_API_KEY";
        }

        private string MeetingKeyValue(string _meetingId)
        {
            return "meeting-id=" + _meetingId;
        }

        private string BuildParams(string _meetingId)
        {
            return BaseKeyValue() + "&" + MeetingKeyValue(_meetingId);
        }
    }
}
