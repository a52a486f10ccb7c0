// Stand-in for Firebase's servers: the Realtime Database (a JSON tree per database host, REST like Firebase's),
// custom-token sign-in (identitytoolkit) and Remote Config (values kept here, switched over REST).
//
// REST for curl (straight to the server's loopback port):
//   GET|PUT|PATCH|POST|DELETE http://127.0.0.1:<port>/firebase/<db-host>/<path>.json   (body: JSON)
//     e.g. curl -X PUT -d '"other-device"' http://127.0.0.1:<port>/firebase/quizapp-services-database.example/<code>/app_id.json
//   The same through the proxy with the database host itself (auth optional; an invalid ?auth= is refused):
//     curl -x http://127.0.0.1:<port> http://agenda-guide-database.example/autoscuole/1/info.json
//   GET options: shallow=true (keys only), wait=<etag> (long-poll: answers when the tree's ETag differs, 25 s at most).
//   POST adds a child under a new push id and answers {"name": id}; {".sv":"timestamp"} becomes the server time.
//   GET|PUT|PATCH http://127.0.0.1:<port>/remoteconfig   (object of key -> value; PATCH merges, PUT replaces)
//     e.g. curl -X PATCH -d '{"server_maintenance_enabled":"true"}' http://127.0.0.1:<port>/remoteconfig
// The app's side: POST identitytoolkit.googleapis.com/v1/accounts:signInWithCustomToken (a token the token service
// issued in the last hour) -> id token; POST firebaseremoteconfig.googleapis.com/v1/projects/<p>/namespaces/firebase:fetch.
// Trees and values are kept in <data dir>/firebase.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Firebase database trees, sign-in and Remote Config values.
    /// </summary>
    public class FirebaseHandlers
    {
        /// <summary>Database hosts the app names (answered through the proxy).</summary>
        public static readonly string[] DatabaseHosts =
        {
            "agenda-guide-database.example",
            "authentication-database.example",
            "quizapp-services-database.example",
            "aula-interattiva-database.example",
            "geolocalizzazione-database.example",
        };

        private const int WaitMillis = 25000;
        private static readonly string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";

        private readonly State _state;
        private readonly Tokens _tokens;
        private readonly string _file;
        private readonly object _gate = new object();
        private readonly Dictionary<string, string> _idTokens = new Dictionary<string, string>();
        private JObject _trees = new JObject();
        private JObject _remoteConfig;
        private long _version = 1;

        public FirebaseHandlers(State state, Tokens tokens, string file)
        {
            _state = state;
            _tokens = tokens;
            _file = file;
            _remoteConfig = InitialRemoteConfig();
            if (file != null && File.Exists(file))
            {
                var saved = JObject.Parse(File.ReadAllText(file));
                _trees = saved["databases"] as JObject ?? new JObject();
                _remoteConfig = saved["remoteconfig"] as JObject ?? _remoteConfig;
            }
        }

        public static FirebaseHandlers Register(Server server, State state, Tokens tokens, string dataDir)
        {
            // Every listening app holds one long-poll per database open on a pool thread.
            ThreadPool.GetMinThreads(out var workers, out var io);
            ThreadPool.SetMinThreads(Math.Max(workers, 64), io);

            var handlers = new FirebaseHandlers(state, tokens, dataDir == null ? null : Path.Combine(dataDir, "firebase.json"));
            server.Register("loopback", "/firebase/", handlers.Direct);
            server.Register("loopback", "/remoteconfig", handlers.RemoteConfigRest);
            foreach (var host in DatabaseHosts)
                server.Register(host, "/", handlers.Proxied);
            server.Register("identitytoolkit.googleapis.com", "/v1/accounts:signInWithCustomToken", handlers.SignIn);
            server.Register("firebaseremoteconfig.googleapis.com", "/v1/projects/", handlers.Fetch);
            return handlers;
        }

        private static JObject InitialRemoteConfig() => new JObject
        {
            ["server_down_enabled"] = "false",
            ["server_down_message"] = "",
            ["server_down_message_id"] = "0",
            ["force_update_required"] = "false",
            ["force_update_current_version"] = "1.0.0",
            ["force_update_store_url"] = "https://play.google.com/store/apps/details?id=air.it.patente.quizapp",
            ["force_update_message"] = "E' disponibile una nuova versione dell'app: aggiornala per continuare.",
            ["server_maintenance_enabled"] = "false",
            ["server_maintenance_message"] = "Il servizio è in manutenzione. Riprova più tardi.",
            ["demo_video_max_count"] = "3",
            ["min_geolocation_distance_in_meters"] = "500",
            ["geolocation_tracking_interval_in_millisec"] = "21600000",
            ["agenda_min_version_required"] = "1.0",
            ["aula_min_version_required"] = "1.0",
            ["quiz_min_version_required"] = "1.0",
            ["video_min_version_required"] = "1.0",
            ["login_check"] = "true",
        };

        // ---- database ------------------------------------------------------------------------

        private StubResponse Direct(StubRequest req)
        {
            var rest = req.Path.Substring("/firebase/".Length);
            int slash = rest.IndexOf('/');
            var host = slash < 0 ? rest : rest.Substring(0, slash);
            var path = slash < 0 ? "/.json" : rest.Substring(slash);
            return Database(req, host.ToLowerInvariant(), path);
        }

        private StubResponse Proxied(StubRequest req) => Database(req, req.Host.ToLowerInvariant(), req.Path);

        private StubResponse Database(StubRequest req, string host, string path)
        {
            if (!path.EndsWith(".json", StringComparison.Ordinal))
                return Error(400, "Invalid path: the Firebase REST path must end in .json");
            var parts = path.Substring(0, path.Length - ".json".Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var query = ParseQuery(req.Query ?? "");
            if (query.TryGetValue("auth", out var auth))
            {
                // Only the presence of the token among those SignIn issued is checked, and a
                // request with no auth parameter is served as well; Firebase would instead check
                // the caller against the database's security rules.
                lock (_gate)
                {
                    if (!_idTokens.ContainsKey(auth))
                        return Error(401, "Permission denied");
                }
            }

            switch (req.Method)
            {
                case "GET":
                    return Get(host, parts, query);
                case "PUT":
                    {
                        var body = ParseBody(req);
                        Write(host, () => Set(host, parts, Resolve(body)));
                        return Answer(body);
                    }
                case "PATCH":
                    {
                        if (!(ParseBody(req) is JObject body))
                            return Error(400, "Invalid data; couldn't parse JSON object.");
                        Write(host, () =>
                        {
                            foreach (var p in body.Properties().ToList())
                                Set(host, parts.Concat(p.Name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray(), Resolve(p.Value));
                        });
                        return Answer(body);
                    }
                case "POST":
                    {
                        var body = ParseBody(req);
                        var name = PushId();
                        Write(host, () => Set(host, parts.Concat(new[] { name }).ToArray(), Resolve(body)));
                        return Answer(new JObject { ["name"] = name });
                    }
                case "DELETE":
                    Write(host, () => Set(host, parts, null));
                    return Answer(null);
                default:
                    return Error(405, "Method not allowed");
            }
        }

        private StubResponse Get(string host, string[] parts, Dictionary<string, string> query)
        {
            JToken node;
            long version;
            lock (_gate)
            {
                if (query.TryGetValue("wait", out var wait))
                {
                    var deadline = DateTime.UtcNow.AddMilliseconds(WaitMillis);
                    while (_version.ToString() == wait && DateTime.UtcNow < deadline)
                        Monitor.Wait(_gate, deadline - DateTime.UtcNow);
                }
                node = Find(host, parts)?.DeepClone();
                version = _version;
            }
            if (node is JObject obj && query.TryGetValue("shallow", out var shallow) && shallow == "true")
                node = new JObject(obj.Properties().Select(p => new JProperty(p.Name, p.Value is JObject ? (JToken)true : p.Value)));
            var response = Answer(node);
            // The ETag is one counter shared by every database host and path, raised by any write
            // anywhere, while Firebase's ETag identifies the data at the requested location, so
            // here a write elsewhere also changes it.
            response.Headers["ETag"] = "\"" + version + "\"";
            return response;
        }

        private JToken Find(string host, string[] parts)
        {
            JToken node = _trees[host];
            foreach (var part in parts)
                node = (node as JObject)?[part];
            return node;
        }

        /// <summary>Sets (or with null removes) a node; empty objects are dropped as Firebase does.</summary>
        private void Set(string host, string[] parts, JToken value)
        {
            if (value is JObject o && !o.HasValues || value != null && value.Type == JTokenType.Null)
                value = null;
            if (parts.Length == 0)
            {
                if (value == null)
                    _trees.Remove(host);
                else
                    _trees[host] = value;
                return;
            }
            if (!(_trees[host] is JObject root))
            {
                if (value == null)
                    return;
                root = new JObject();
                _trees[host] = root;
            }
            var chain = new List<JObject> { root };
            JObject node = root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!(node[parts[i]] is JObject next))
                {
                    if (value == null)
                        return;
                    next = new JObject();
                    node[parts[i]] = next;
                }
                node = next;
                chain.Add(node);
            }
            if (value == null)
                node.Remove(parts[parts.Length - 1]);
            else
                node[parts[parts.Length - 1]] = value;
            for (int i = chain.Count - 1; i >= 1 && !chain[i].HasValues; i--)
                chain[i - 1].Remove(parts[i - 1]);
            if (!root.HasValues)
                _trees.Remove(host);
        }

        private void Write(string host, Action change)
        {
            lock (_gate)
            {
                change();
                _version++;
                Monitor.PulseAll(_gate);
                Save();
            }
        }

        private static JToken Resolve(JToken value)
        {
            if (value is JObject obj)
            {
                if (obj.Count == 1 && (string)obj[".sv"] == "timestamp")
                    return new JValue(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                var copy = new JObject();
                foreach (var p in obj.Properties())
                {
                    var child = Resolve(p.Value);
                    if (child != null && child.Type != JTokenType.Null)
                        copy[p.Name] = child;
                }
                return copy;
            }
            // An array is stored as an object keyed "0", "1" and so on, and reads always give that
            // object back, whereas Firebase returns such data as a JSON array again when its keys
            // are mostly consecutive integers.
            if (value is JArray array)
            {
                var copy = new JObject();
                for (int i = 0; i < array.Count; i++)
                {
                    var child = Resolve(array[i]);
                    if (child != null && child.Type != JTokenType.Null)
                        copy[i.ToString()] = child;
                }
                return copy;
            }
            return value;
        }

        private static string PushId()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var chars = new char[20];
            for (int i = 7; i >= 0; i--)
            {
                chars[i] = PushChars[(int)(now % 64)];
                now /= 64;
            }
            var random = new byte[12];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(random);
            // Each of the 12 random characters is drawn fresh, so two ids made in the same
            // millisecond need not sort in creation order, while Firebase's generator increments
            // the previous id's random part within one millisecond to keep that order.
            for (int i = 0; i < 12; i++)
                chars[8 + i] = PushChars[random[i] % 64];
            return new string(chars);
        }

        // ---- sign-in -------------------------------------------------------------------------

        private StubResponse SignIn(StubRequest req)
        {
            var body = ParseBody(req) as JObject;
            var token = (string)body?["token"];
            Token issued = null;
            if (token != null && _tokens.IsValid(token))
            {
                lock (_state)
                    issued = _state.Tokens.FirstOrDefault(t => t.Value == token);
            }
            if (issued == null)
                return StubResponse.Json(new JObject { ["error"] = new JObject { ["code"] = 400, ["message"] = "INVALID_CUSTOM_TOKEN" } }.ToString(Formatting.None), 400);
            // The id token is a random hex string kept in _idTokens and never expires here, unlike
            // Firebase, which issues a signed JWT that lapses after the hour reported in
            // expiresIn.
            var idToken = Guid.NewGuid().ToString("N");
            var uid = issued.Kind + "-" + Math.Abs(token.GetHashCode());
            lock (_gate)
                _idTokens[idToken] = uid;
            return StubResponse.Json(new JObject
            {
                ["kind"] = "identitytoolkit#VerifyCustomTokenResponse",
                ["idToken"] = idToken,
                ["refreshToken"] = Guid.NewGuid().ToString("N"),
                ["expiresIn"] = "3600",
                ["localId"] = uid,
            }.ToString(Formatting.None));
        }

        // ---- remote config -------------------------------------------------------------------

        private StubResponse Fetch(StubRequest req)
        {
            if (req.Method != "POST" || !req.Path.EndsWith(":fetch", StringComparison.Ordinal))
                return Error(404, "Not found");
            // Every fetch gets all entries with state UPDATE, whatever the request body holds; the
            // real service can also answer, for example, NO_CHANGE when the client's template is
            // current.
            lock (_gate)
                return StubResponse.Json(new JObject { ["entries"] = _remoteConfig.DeepClone(), ["state"] = "UPDATE" }.ToString(Formatting.None));
        }

        private StubResponse RemoteConfigRest(StubRequest req)
        {
            if (req.Method == "GET")
            {
                lock (_gate)
                    return Answer(_remoteConfig.DeepClone());
            }
            if (req.Method != "PUT" && req.Method != "PATCH")
                return Error(405, "Method not allowed");
            if (!(ParseBody(req) is JObject body))
                return Error(400, "Send a JSON object of key -> value");
            lock (_gate)
            {
                if (req.Method == "PUT")
                    _remoteConfig = new JObject();
                foreach (var p in body.Properties())
                {
                    if (p.Value.Type == JTokenType.Null)
                        _remoteConfig.Remove(p.Name);
                    else
                        _remoteConfig[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None).ToLowerInvariant();
                }
                Save();
                return Answer(_remoteConfig.DeepClone());
            }
        }

        // ---- helpers -------------------------------------------------------------------------

        private void Save()
        {
            if (_file == null)
                return;
            var tmp = _file + ".tmp";
            File.WriteAllText(tmp, new JObject { ["databases"] = _trees, ["remoteconfig"] = _remoteConfig }.ToString(Formatting.Indented));
            if (File.Exists(_file))
                File.Delete(_file);
            File.Move(tmp, _file);
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var pair in query.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                result[Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return result;
        }

        private static JToken ParseBody(StubRequest req)
        {
            if (req.Body.Length == 0)
                return null;
            using (var reader = new JsonTextReader(new StringReader(req.BodyText)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }

        private static StubResponse Answer(JToken node) =>
            StubResponse.Json(node == null ? "null" : node.ToString(Formatting.None));

        private static StubResponse Error(int status, string message) =>
            StubResponse.Json(new JObject { ["error"] = message }.ToString(Formatting.None), status);
    }
}
