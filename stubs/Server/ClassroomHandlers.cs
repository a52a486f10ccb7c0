// Stand-in for the classroom (BigBlueButton) data provider "dataprovider.dll/bbb/": joinAsAttendee and redirect,
// computed from the meetings in the Firebase classroom sessions; plus the school's link of an account to its agenda.
//
//   GET http://dataprovider.example/dataprovider.dll/bbb/joinAsAttendee?key=..&meeting-id=..&username=..&user-id=..
//     -> {"response":{"returncode":"SUCCESS","meeting_id","user_id","session_token","guestStatus","url"},"session_id":<session>}
//     when a session aula_interattiva/sessioni_aula/<session>/meeting of aula-interattiva-database.example has that
//     id_meeting, stato_meeting/is_running == 1 and lista_candidati/<user-id> not 3 (declined); else returncode FAILED.
//   GET .../redirect?key=..&session-token=..&session-id=..&meeting-id=.. -> the room page (HTML) for a token joinAsAttendee
//     issued for that session and meeting; 403 otherwise.
//   POST http://127.0.0.1:<port>/admin/account-multisede {"user":..,"multi":"12"} (loopback only): the school links the
//     account to its agenda (the login's IDMulti); "multi":"" unlinks it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// The classroom data provider: join tokens for running meetings and the room page they open.
    /// </summary>
    public class ClassroomHandlers
    {
        private const string SessionsPath = "/firebase/aula-interattiva-database.example/aula_interattiva/sessioni_aula.json";

        private readonly Server _server;
        private readonly State _state;
        private readonly Dictionary<string, JObject> _tokens = new Dictionary<string, JObject>();

        public ClassroomHandlers(Server server, State state)
        {
            _server = server;
            _state = state;
        }

        public static void Register(Server server, State state)
        {
            var handlers = new ClassroomHandlers(server, state);
            foreach (var host in new[] { "dataprovider.example", "dataproviderlocal.example" })
                server.Register(host, "/dataprovider.dll/bbb/", handlers.Bbb);
            server.Register("loopback", "/admin/account-multisede", handlers.AdminAccountMultisede);
        }

        private StubResponse Bbb(StubRequest req)
        {
            var query = Query(req.Query);
            if (string.IsNullOrEmpty(Param(query, "key")))
                return Failed("checksumError", "You did not pass the API key.");
            var method = req.Path.Substring(req.Path.LastIndexOf('/') + 1);
            if (method == "joinAsAttendee")
                return Join(query);
            if (method == "redirect")
                return Redirect(query);
            return Failed("unsupportedRequest", "This request is not supported.");
        }

        private StubResponse Join(Dictionary<string, string> query)
        {
            string meetingId = Param(query, "meeting-id"), userId = Param(query, "user-id"), username = Param(query, "username");
            if (string.IsNullOrEmpty(meetingId) || string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(username))
                return Failed("missingParameter", "meeting-id, username and user-id are required.");

            var session = Sessions().Properties().FirstOrDefault(s => (string)s.Value["meeting"]?["id_meeting"] == meetingId);
            if (session == null)
                return Failed("notFound", "No meeting with this id.");
            var meeting = (JObject)session.Value["meeting"];
            if ((int?)meeting["stato_meeting"]?["is_running"] != 1)
                return Failed("meetingNotRunning", "The meeting has not started or is over.");
            var invite = meeting["lista_candidati"]?[userId];
            if (invite == null || (int)invite == 3)
                return Failed("notInvited", "This user is not invited to the meeting.");

            var token = Guid.NewGuid().ToString("N");
            lock (_tokens)
            {
                _tokens[token] = new JObject { ["session"] = session.Name, ["meeting"] = meetingId, ["user"] = userId, ["username"] = username, ["title"] = meeting["descrizione_meeting"] };
            }
            var url = "http://dataprovider.example/dataprovider.dll/bbb/redirect?session-token=" + token + "&session-id=" + session.Name + "&meeting-id=" + meetingId;
            return StubResponse.Json(new JObject
            {
                ["response"] = new JObject
                {
                    ["returncode"] = "SUCCESS", ["meeting_id"] = meetingId, ["user_id"] = userId, ["session_token"] = token,
                    ["guestStatus"] = "ALLOW", ["url"] = url, ["messageKey"] = "successfullyJoined", ["message"] = "You have joined successfully."
                },
                ["session_id"] = session.Name
            });
        }

        private StubResponse Redirect(Dictionary<string, string> query)
        {
            JObject join;
            lock (_tokens)
            {
                _tokens.TryGetValue(Param(query, "session-token") ?? "", out join);
            }
            if (join == null || (string)join["session"] != Param(query, "session-id") || (string)join["meeting"] != Param(query, "meeting-id"))
                return StubResponse.Text(403, "Invalid session token");
            var meeting = Sessions()[(string)join["session"]]?["meeting"];
            if ((int?)meeting?["stato_meeting"]?["is_running"] != 1)
                return StubResponse.Text(410, "The meeting is over");
            var html = "<html><head><title>" + WebUtility.HtmlEncode((string)join["title"] ?? "Aula") + "</title></head><body>"
                + "<h1>" + WebUtility.HtmlEncode((string)join["title"] ?? "Aula") + "</h1><p>Partecipante: " + WebUtility.HtmlEncode((string)join["username"]) + "</p></body></html>";
            return StubResponse.Bytes("text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
        }

        private StubResponse AdminAccountMultisede(StubRequest req)
        {
            if (!req.IsDirect || req.Method != "POST")
                return StubResponse.Text(403, "admin calls only on the loopback port");
            var body = JObject.Parse(req.BodyText);
            lock (_state)
            {
                var account = _state.Accounts.FirstOrDefault(a => string.Equals(a.User, (string)body["user"], StringComparison.OrdinalIgnoreCase));
                if (account == null)
                    return StubResponse.Json(new { error = "no such user" }, 404);
                account.Multi = (string)body["multi"] ?? "";
                _state.Save();
                return StubResponse.Json(new { user = account.User, IDCandidato = account.Id, IDMulti = account.Multi });
            }
        }

        /// <summary>The classroom sessions as the Firebase stand-in of this server holds them now.</summary>
        private JObject Sessions()
        {
            using (var client = new WebClient { Proxy = null, Encoding = Encoding.UTF8 })
            {
                return JToken.Parse(client.DownloadString("http://127.0.0.1:" + _server.Port + SessionsPath)) as JObject ?? new JObject();
            }
        }

        private static StubResponse Failed(string messageKey, string message) =>
            StubResponse.Json(new JObject { ["response"] = new JObject { ["returncode"] = "FAILED", ["messageKey"] = messageKey, ["message"] = message } });

        private static string Param(Dictionary<string, string> query, string name) => query.TryGetValue(name, out var value) ? value : null;

        private static Dictionary<string, string> Query(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                result[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return result;
        }
    }
}
