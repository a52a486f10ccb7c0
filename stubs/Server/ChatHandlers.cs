// Stand-in for the chat (messenger) service between a candidate and the driving school: a websocket at
// wss://chat.quizservice.example/messenger, and the school's side as admin calls on the loopback port.
//
// Websocket frames are JSON text objects with a "cmd" (app -> service, then service -> app):
//   {"cmd":"login","user":..,"pwd":..,"appid":..,"os":3,"service":1}
//       -> {"cmd":"login","result":1,"userid":<user>,"friends":[{"userid":"autoscuola-<id>","nick":<school>,"online":b}]}
//          or {"cmd":"login","result":2,"error":..} and close (unknown user or password, other device, no chat school)
//   {"cmd":"send","recvid":"autoscuola-<id>","msg":..,"time":..}
//       -> {"cmd":"status","msgid":..,"status":1,"time":<server time>}; other connections of the user get
//          {"cmd":"selfmessage","msgid":..,"msg":..,"time":..,"sendid":<recvid>}; a bad one {"cmd":"error","result":2,"error":..}
//   {"cmd":"list","userid":..,"cursor":n}  -> {"cmd":"list","messages":[..]}  newest first, skipping the n newest
//   {"cmd":"past","userid":..,"time":t}    -> {"cmd":"past","messages":[..]}  older than t, newest first
//   Messages are {"msgid","msg","recvid","status","time"} (time in Unix seconds; status 1 sent, 2 read; 0 for the school's).
//   Pushed: {"cmd":"message","msgid","msg","time","sendid"} (school's reply), {"cmd":"status",..} (read),
//   {"cmd":"contact","userid","online"}.
// The school's side (curl, loopback only):
//   POST /admin/chat/reply  {"user":"mario","msg":"Ciao!"}     the school writes; pushed to the app
//                           ("time": Unix seconds, optional: a message of the past, for a longer history)
//   POST /admin/chat/read   {"user":"mario"}                   the school reads the candidate's messages
//   POST /admin/chat/online {"user":"mario","online":true}     the school (of that candidate) goes online/offline
//   GET  /admin/chat/messages?user=mario                       the conversation, oldest first
// Kept in <data dir>/chat.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// The chat service: stored conversations, live connections and the school's admin calls.
    /// </summary>
    public class ChatHandlers
    {
        public const string Host = "chat.quizservice.example";
        private const int PageSize = 10;
        private const int MaxLength = 1024;

        private readonly State _state;
        private readonly string _file;
        private readonly ChatState _chat;
        private readonly List<Session> _sessions = new List<Session>();

        public ChatHandlers(State state, string file)
        {
            _state = state;
            _file = file;
            _chat = File.Exists(file) ? JsonConvert.DeserializeObject<ChatState>(File.ReadAllText(file)) : new ChatState();
        }

        public static void Register(Server server, State state, string dataDir)
        {
            var chat = new ChatHandlers(state, Path.Combine(dataDir, "chat.json"));
            server.Register(Host, "/messenger", chat.Connect);
            server.Register("loopback", "/admin/chat/", chat.Admin);
        }

        public class ChatState
        {
            public long Next = 1;
            public List<ChatMessage> Messages = new List<ChatMessage>();
            public List<uint> OnlineSchools = new List<uint>();
        }

        public class ChatMessage
        {
            public string Id, User, Text;
            public uint School;
            public bool FromSchool;
            public long Time;
            public int Status;
        }

        private class Session
        {
            public Stream Stream;
            public Account Account;
            public School School;
        }

        private static string FriendId(uint school) => "autoscuola-" + school;

        private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        private void Save()
        {
            var tmp = _file + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(_chat, Formatting.Indented));
            if (File.Exists(_file))
                File.Delete(_file);
            File.Move(tmp, _file);
        }

        private Account AccountByUser(string user) =>
            _state.Accounts.FirstOrDefault(a => string.Equals(a.User, user?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>The websocket upgrade; the connection is served here until it closes.</summary>
        public StubResponse Connect(StubRequest req)
        {
            var key = req.Header("Sec-WebSocket-Key");
            if (req.Method != "GET" || key == null || !string.Equals(req.Header("Upgrade"), "websocket", StringComparison.OrdinalIgnoreCase))
                return StubResponse.Text(400, "websocket upgrade expected");
            string accept;
            using (var sha1 = SHA1.Create())
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            req.Connection.Write(head, 0, head.Length);
            req.Connection.Flush();

            var session = new Session { Stream = req.Connection };
            try
            {
                string text;
                while ((text = ReadFrame(session.Stream)) != null)
                {
                    if (!Handle(session, JObject.Parse(text)))
                        break;
                }
                lock (session.Stream)
                    WriteFrame(session.Stream, 0x8, new byte[0]);
            }
            catch (IOException)
            {
            }
            finally
            {
                lock (_sessions)
                    _sessions.Remove(session);
            }
            return StubResponse.Hijacked;
        }

        /// <summary>Answers one frame; false ends the connection.</summary>
        private bool Handle(Session session, JObject frame)
        {
            var cmd = (string)frame["cmd"];
            if (cmd == "login")
                return Login(session, frame);
            if (session.Account == null)
            {
                Send(session, new JObject { ["cmd"] = "error", ["result"] = 2, ["error"] = "login first" });
                return false;
            }
            var friend = FriendId(session.School.Id);
            switch (cmd)
            {
                case "send":
                    var text = ((string)frame["msg"] ?? "").Trim();
                    if ((string)frame["recvid"] != friend || text.Length == 0 || text.Length > MaxLength)
                    {
                        Send(session, new JObject { ["cmd"] = "error", ["result"] = 2, ["error"] = "empty, too long or unknown contact" });
                        return true;
                    }
                    ChatMessage message;
                    lock (_chat)
                    {
                        message = new ChatMessage
                        {
                            Id = "m" + _chat.Next++, User = session.Account.User, School = session.School.Id, Text = text, Time = Now(), Status = 1
                        };
                        _chat.Messages.Add(message);
                        Save();
                    }
                    Send(session, StatusFrame(message));
                    foreach (var other in SessionsOf(session.Account.User).Where(s => s != session))
                        Send(other, new JObject { ["cmd"] = "selfmessage", ["msgid"] = message.Id, ["msg"] = message.Text, ["time"] = message.Time, ["sendid"] = friend });
                    return true;
                case "list":
                case "past":
                    List<ChatMessage> page;
                    lock (_chat)
                    {
                        var older = Conversation(session.Account.User, session.School.Id).OrderByDescending(m => m.Time).ThenByDescending(m => IdNumber(m.Id));
                        page = cmd == "list"
                            ? older.Skip((int?)frame["cursor"] ?? 0).ToList()
                            : older.Where(m => m.Time < ((long?)frame["time"] ?? 0)).ToList();
                        // A page ends only where the time changes, so paging by time never skips a message.
                        if (page.Count > PageSize)
                            page = page.Take(PageSize).Concat(page.Skip(PageSize).TakeWhile(m => m.Time == page[PageSize - 1].Time)).ToList();
                    }
                    Send(session, new JObject { ["cmd"] = cmd, ["messages"] = new JArray(page.Select(m => MessageJson(m))) });
                    return true;
                default:
                    Send(session, new JObject { ["cmd"] = "error", ["result"] = 2, ["error"] = "unknown cmd" });
                    return true;
            }
        }

        private bool Login(Session session, JObject frame)
        {
            Account account;
            School school;
            string error = null;
            lock (_state)
            {
                account = AccountByUser((string)frame["user"]);
                school = account == null ? null : _state.Autoscuole.FirstOrDefault(s => s.Id == account.School);
                if (account == null || account.Password != (string)frame["pwd"])
                    error = "Utente o password errati";
                else if (!string.IsNullOrEmpty(account.AppId) && account.AppId != (string)frame["appid"])
                    error = "Account in uso su un altro dispositivo";
                else if (school == null || school.ChatMode != 1)
                    error = "Chat non attiva per la tua autoscuola";
            }
            if (error != null)
            {
                Send(session, new JObject { ["cmd"] = "login", ["result"] = 2, ["error"] = error });
                return false;
            }
            session.Account = account;
            session.School = school;
            lock (_sessions)
                _sessions.Add(session);
            bool online;
            lock (_chat)
                online = _chat.OnlineSchools.Contains(school.Id);
            Send(session, new JObject
            {
                ["cmd"] = "login", ["result"] = 1, ["userid"] = account.User,
                ["friends"] = new JArray(new JObject { ["userid"] = FriendId(school.Id), ["nick"] = school.Nome, ["online"] = online })
            });
            return true;
        }

        private IEnumerable<ChatMessage> Conversation(string user, uint school) =>
            _chat.Messages.Where(m => string.Equals(m.User, user, StringComparison.OrdinalIgnoreCase) && m.School == school);

        private static long IdNumber(string id) => long.Parse(id.Substring(1));

        private static JObject MessageJson(ChatMessage m) => new JObject
        {
            ["msgid"] = m.Id, ["msg"] = m.Text, ["recvid"] = m.FromSchool ? m.User : FriendId(m.School), ["status"] = m.Status, ["time"] = m.Time
        };

        private static JObject StatusFrame(ChatMessage m) =>
            new JObject { ["cmd"] = "status", ["msgid"] = m.Id, ["status"] = m.Status, ["time"] = m.Time };

        private List<Session> SessionsOf(string user)
        {
            lock (_sessions)
                return _sessions.Where(s => string.Equals(s.Account.User, user, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>The school's side, from curl on the loopback port.</summary>
        public StubResponse Admin(StubRequest req)
        {
            if (!req.IsDirect)
                return StubResponse.Text(403, "admin calls only on the loopback port");
            var action = req.Path.Substring("/admin/chat/".Length).Trim('/');
            var body = req.Method == "POST" && req.Body.Length > 0 ? JObject.Parse(req.BodyText) : new JObject();
            var user = (string)body["user"] ?? (req.Method == "GET" && req.Form().TryGetValue("user", out var u) ? u : null);
            Account account;
            lock (_state)
                account = AccountByUser(user);
            if (account == null || account.School == 0)
                return StubResponse.Json(new { error = account == null ? "no such user" : "the account has no driving school" }, 404);
            var friend = FriendId(account.School);

            switch (req.Method + " " + action)
            {
                case "GET messages":
                    lock (_chat)
                        return StubResponse.Json(new JArray(Conversation(account.User, account.School).Select(m => MessageJson(m))).ToString());
                case "POST reply":
                    var text = ((string)body["msg"] ?? "").Trim();
                    if (text.Length == 0)
                        return StubResponse.Json(new { error = "empty message" }, 400);
                    ChatMessage message;
                    lock (_chat)
                    {
                        message = new ChatMessage { Id = "m" + _chat.Next++, User = account.User, School = account.School, FromSchool = true, Text = text, Time = (long?)body["time"] ?? Now() };
                        _chat.Messages.Add(message);
                        Save();
                    }
                    foreach (var s in SessionsOf(account.User))
                        Send(s, new JObject { ["cmd"] = "message", ["msgid"] = message.Id, ["msg"] = message.Text, ["time"] = message.Time, ["sendid"] = friend });
                    return StubResponse.Json(MessageJson(message).ToString());
                case "POST read":
                    List<ChatMessage> read;
                    lock (_chat)
                    {
                        read = Conversation(account.User, account.School).Where(m => !m.FromSchool && m.Status == 1).ToList();
                        read.ForEach(m => m.Status = 2);
                        Save();
                    }
                    foreach (var s in SessionsOf(account.User))
                        read.ForEach(m => Send(s, StatusFrame(m)));
                    return StubResponse.Json(new { read = read.Count });
                case "POST online":
                    var online = (bool?)body["online"] ?? true;
                    lock (_chat)
                    {
                        _chat.OnlineSchools.Remove(account.School);
                        if (online)
                            _chat.OnlineSchools.Add(account.School);
                        Save();
                    }
                    List<Session> ofSchool;
                    lock (_sessions)
                        ofSchool = _sessions.Where(s => s.School.Id == account.School).ToList();
                    foreach (var s in ofSchool)
                        Send(s, new JObject { ["cmd"] = "contact", ["userid"] = friend, ["online"] = online });
                    return StubResponse.Json(new { school = account.School, online });
                default:
                    return StubResponse.Text(404, "unknown chat admin call");
            }
        }

        private static void Send(Session session, JObject frame)
        {
            try
            {
                lock (session.Stream)
                    WriteFrame(session.Stream, 0x1, Encoding.UTF8.GetBytes(frame.ToString(Formatting.None)));
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        private static void WriteFrame(Stream stream, int opcode, byte[] payload)
        {
            var head = new List<byte> { (byte)(0x80 | opcode) };
            if (payload.Length < 126)
                head.Add((byte)payload.Length);
            else if (payload.Length <= 0xFFFF)
                head.AddRange(new[] { (byte)126, (byte)(payload.Length >> 8), (byte)payload.Length });
            else
            {
                head.Add(127);
                for (int i = 7; i >= 0; i--)
                    head.Add((byte)((long)payload.Length >> (8 * i)));
            }
            stream.Write(head.ToArray(), 0, head.Count);
            stream.Write(payload, 0, payload.Length);
            stream.Flush();
        }

        /// <summary>Reads one (possibly fragmented) text message; pings are answered; null on close.</summary>
        private static string ReadFrame(Stream stream)
        {
            var message = new MemoryStream();
            while (true)
            {
                var b = ReadExactly(stream, 2);
                bool fin = (b[0] & 0x80) != 0;
                int opcode = b[0] & 0x0F;
                long length = b[1] & 0x7F;
                if (length == 126)
                {
                    var l = ReadExactly(stream, 2);
                    length = (l[0] << 8) | l[1];
                }
                else if (length == 127)
                {
                    var l = ReadExactly(stream, 8);
                    length = 0;
                    foreach (var x in l)
                        length = (length << 8) | x;
                }
                var mask = (b[1] & 0x80) != 0 ? ReadExactly(stream, 4) : null;
                var payload = ReadExactly(stream, (int)length);
                if (mask != null)
                    for (int i = 0; i < payload.Length; i++)
                        payload[i] ^= mask[i % 4];
                if (opcode == 0x8)
                    return null;
                if (opcode == 0x9)
                {
                    lock (stream)
                        WriteFrame(stream, 0xA, payload);
                    continue;
                }
                if (opcode == 0xA)
                    continue;
                message.Write(payload, 0, payload.Length);
                if (fin)
                    return Encoding.UTF8.GetString(message.ToArray());
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("connection closed");
                read += n;
            }
            return buffer;
        }
    }
}
