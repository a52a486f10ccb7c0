/*
 * Keeps a single chat connection. Open starts RunAsync on a worker task, which connects either
 * directly or through an HTTP proxy tunnel, sends the login frame, and then reads frames until the
 * socket closes or the token is cancelled. Each incoming JSON frame is routed by its "cmd" to
 * Handle, which updates the contact list and forwards the data as MessagingCenter messages.
 * Outgoing frames are refused until the login reply grants access; after that they are chained one
 * after another on a single send task. Setup and SetCredentials must come before Open, and Init
 * must be called before reopening after ForceClose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviMex.Util;
using PriviMex.WebSocketClient.Entities;
using PriviMex.WebSocketClient.Factory;
using PriviMex.WebSocketClient.Messages;
using Xamarin.Forms;

namespace PriviMex.WebSocketClient
{
    /// <summary>
    /// The one connection to the chat service. Every frame is a JSON object with a "cmd"; the first
    /// one sent is the login with the candidate's credentials. What the service pushes is passed on
    /// as MessagingCenter messages sent by this wrapper.
    /// </summary>
    public class WebSocketWrapper
    {
        private const string ServiceUrl = "wss://chat.quizservice.example/messenger";

        /// <summary>
        /// Created on the first read of Instance; every caller then shares this one connection
        /// state and contact list.
        /// </summary>
        private static WebSocketWrapper _instance;

        /// <summary>
        /// Guards the chaining of _sending, so two threads calling Send cannot both continue from
        /// the same previous task.
        /// </summary>
        private readonly object _sendLock = new object();
        private readonly List<Friend> _friendsList = new List<Friend>();

        private string _appId;
        private string _username;
        private string _password;
        private WebSocket _socket;
        private CancellationTokenSource _cancellation;
        /// <summary>
        /// The tail of the send chain. Each new frame is queued as a continuation of this task, so
        /// sends never overlap on the socket.
        /// </summary>
        private Task _sending = Task.CompletedTask;
        /// <summary>
        /// Set only by a successful login reply. Send refuses frames while it is false, and
        /// RunAsync uses it to decide whether a lost connection is reported as ConnectionClose.
        /// </summary>
        private bool _granted;

        public static WebSocketWrapper Instance => _instance ?? (_instance = new WebSocketWrapper());

        public bool IsOpen => _socket != null && _socket.State == WebSocketState.Open;

        /// <summary>
        /// True from Open until the login reply arrives or the attempt fails, so Open calls made in
        /// between are ignored.
        /// </summary>
        public bool Connecting { get; private set; }

        public IEnumerable<Friend> FriendsList => _friendsList;

        public void Setup(string appId)
        {
            _appId = appId;
        }

        /// <summary>
        /// Makes ready for a new connection: the contacts are asked again at login.
        /// </summary>
        public void Init()
        {
            // A fresh token source replaces one that ForceClose may have cancelled.
            _cancellation = new CancellationTokenSource();
            _granted = false;
        }

        public void SetCredentials(string user, string pwd)
        {
            _username = user;
            _password = pwd;
        }

        public void Open()
        {
            if (Connecting || IsOpen)
                return;

            Connecting = true;
            // The current token source is reused. After ForceClose it is already cancelled, so
            // without Init the next attempt ends at once and sends no message.
            var cancellation = _cancellation ?? (_cancellation = new CancellationTokenSource());
            // The whole connection runs on a worker task. Open returns at once, and the outcome
            // arrives only as MessagingCenter messages.
            Task.Run(() => RunAsync(cancellation.Token));
        }

        /// <summary>
        /// Closes without raising ConnectionClose (the page is leaving or the network is gone).
        /// </summary>
        public void ForceClose()
        {
            // Cancelling first lets RunAsync, once its pending read fails, return without
            // disposing the socket again or sending ConnectionClose.
            _cancellation?.Cancel();
            var socket = _socket;
            // The field is cleared before the abort, so Send, which reads _socket only once, stops
            // queuing frames for this socket.
            _socket = null;
            _granted = false;
            if (socket != null)
            {
                try
                {
                    // Any exception from Abort is swallowed so that Dispose still runs.
                    socket.Abort();
                }
                catch (Exception)
                {
                }
                socket.Dispose();
            }
        }

        public bool SendMessage(Message message, string userId)
        {
            // Returns false without sending when not logged in or the socket is not open. A true
            // result only means the frame was queued, not that it was delivered.
            return Send(new JObject
            {
                ["cmd"] = "send",
                ["recvid"] = userId,
                ["msg"] = message.Text,
                ["time"] = message.Time
            });
        }

        public void GetMessageList(string userId, int cursor)
        {
            // The reply comes back later as a "list" frame and is forwarded as
            // MessagesListReceived.
            Send(new JObject { ["cmd"] = "list", ["userid"] = userId, ["cursor"] = cursor });
        }

        public void GetPastMessageList(string userId, int time)
        {
            // Answered by a "past" frame, which is forwarded as MessagesListLessRecentReceived.
            Send(new JObject { ["cmd"] = "past", ["userid"] = userId, ["time"] = time });
        }

        private bool Send(JObject frame)
        {
            var socket = _socket;
            // The socket is read once into a local, so the checks and the queued send refer to the
            // same object even if ForceClose clears the field meanwhile.
            if (!_granted || socket == null || socket.State != WebSocketState.Open)
                return false;

            // Frames leave in the order they are given, so status replies come back in that order.
            var bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame.ToString(Formatting.None)));
            lock (_sendLock)
            {
                // Unwrap makes _sending complete when the inner SendAsync completes, not when it
                // starts. ContinueWith runs whatever the previous outcome was, so one failed send
                // does not stop the later ones.
                _sending = _sending.ContinueWith(_ =>
                    socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
            }
            return true;
        }

        private async Task RunAsync(CancellationToken token)
        {
            WebSocket socket;
            try
            {
                socket = await ConnectAsync(new Uri(ServiceUrl), token);
                // Stored before the login is sent, so ForceClose can abort a socket that is still
                // waiting for the login reply.
                _socket = socket;
                var login = new JObject
                {
                    ["cmd"] = "login",
                    ["user"] = _username,
                    ["pwd"] = _password,
                    ["appid"] = _appId,
                    ["os"] = (int)MobileOS.AndroidQuizApp,
                    ["service"] = (int)HandleService.Enable
                };
                // The login goes straight to the socket rather than through Send, because Send
                // refuses frames until the login reply sets _granted.
                await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(login.ToString(Formatting.None))),
                    WebSocketMessageType.Text, true, token);
            }
            catch (Exception)
            {
                Connecting = false;
                // A failure caused by cancellation is not reported; any other failure sends
                // ConnectionFailed.
                if (!token.IsCancellationRequested)
                    MessagingCenter.Send(this, MessagingProtocol.ConnectionFailed);
                return;
            }

            try
            {
                string frame;
                // ReceiveAsync returns null on a close frame, which ends the loop normally. A
                // socket or JSON error ends it through the empty catch instead.
                while ((frame = await ReceiveAsync(socket, token)) != null)
                    Handle(JObject.Parse(frame));
            }
            catch (Exception)
            {
            }

            Connecting = false;
            // Read before being cleared, so that only a connection that had been granted reports
            // ConnectionClose. A refused login has already sent ConnectionNotGranted.
            var wasGranted = _granted;
            _granted = false;
            if (token.IsCancellationRequested)
                return;

            // The field is cleared only if it still holds this socket, in case a newer connection
            // has already replaced it.
            if (_socket == socket)
                _socket = null;
            socket.Dispose();
            if (wasGranted)
                MessagingCenter.Send(this, MessagingProtocol.ConnectionClose);
        }

        private void Handle(JObject frame)
        {
            // Unknown commands are ignored. An exception thrown while reading a frame's fields is
            // not caught here, so it ends the receive loop in RunAsync.
            switch ((string)frame["cmd"])
            {
                case "login":
                    Connecting = false;
                    // A missing result reads as null and counts as a refusal.
                    if ((int?)frame["result"] != (int)MessageResult.Success)
                    {
                        MessagingCenter.Send(this, MessagingProtocol.ConnectionNotGranted);
                        // Only the output side is closed, and the call is not awaited. The receive
                        // loop keeps reading until the service's close frame arrives.
                        _socket?.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        return;
                    }
                    // The contact list is rebuilt from this reply on every login. Friend objects
                    // from an earlier connection, with their loaded messages, are dropped.
                    _friendsList.Clear();
                    _friendsList.AddRange(frame["friends"].Select(f => new Friend
                    {
                        UserId = (string)f["userid"],
                        Nick = (string)f["nick"],
                        Online = (bool)f["online"]
                    }));
                    // _granted is set before ConnectionGranted is sent, so receivers of that
                    // message can call Send at once.
                    _granted = true;
                    MessagingCenter.Send(this, MessagingProtocol.ConnectionGranted);
                    break;
                case "status":
                    MessagingCenter.Send(this, MessagingProtocol.UpdateStatus,
                        new UpdateStatusMessage((string)frame["msgid"], (int)frame["status"], (long)frame["time"]));
                    break;
                case "message":
                    MessagingCenter.Send(this, MessagingProtocol.NewMessage, IncomingOf(frame));
                    break;
                case "selfmessage":
                    MessagingCenter.Send(this, MessagingProtocol.NewSelfMessage, IncomingOf(frame));
                    break;
                case "contact":
                    // Every stored contact with that id is updated, and the change is forwarded
                    // even when no contact matched.
                    var online = (bool)frame["online"];
                    foreach (var friend in _friendsList.Where(f => f.UserId == (string)frame["userid"]))
                        friend.Online = online;
                    MessagingCenter.Send(this, MessagingProtocol.ContactUpdate,
                        new UpdateContactMessage((string)frame["userid"], online));
                    break;
                case "list":
                    MessagingCenter.Send(this, MessagingProtocol.MessagesListReceived,
                        frame["messages"].ToObject<Message[]>());
                    break;
                case "past":
                    MessagingCenter.Send(this, MessagingProtocol.MessagesListLessRecentReceived,
                        frame["messages"].ToObject<Message[]>());
                    break;
            }
        }

        private static NewIncomingMessage IncomingOf(JObject frame)
        {
            return new NewIncomingMessage((string)frame["msgid"], (string)frame["msg"], (long)frame["time"],
                (string)frame["sendid"]);
        }

        private static async Task<string> ReceiveAsync(WebSocket socket, CancellationToken token)
        {
            // A frame longer than 4096 bytes arrives over several reads. The pieces are collected
            // in the stream and decoded only at EndOfMessage, so a UTF-8 character split across
            // reads is still decoded whole.
            var buffer = new byte[4096];
            var text = new MemoryStream();
            while (true)
            {
                var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                // A close frame ends reading with null, even if part of a text frame was already
                // buffered.
                if (result.MessageType == WebSocketMessageType.Close)
                    return null;
                text.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                    return Encoding.UTF8.GetString(text.ToArray());
            }
        }

        /// <summary>
        /// Mono's ClientWebSocket always connects straight to the host and ignores any proxy, so when
        /// the web proxy names one for this host the handshake goes through a CONNECT tunnel instead.
        /// </summary>
        private static async Task<WebSocket> ConnectAsync(Uri uri, CancellationToken token)
        {
            // The proxy settings are queried with the https form of the address, the scheme over
            // which the secure WebSocket handshake runs.
            var httpsUri = new UriBuilder(uri) { Scheme = "https" }.Uri;
            var proxy = WebRequest.DefaultWebProxy;
            // With no proxy, or one that bypasses this host, a plain ClientWebSocket connects
            // directly.
            if (proxy == null || proxy.IsBypassed(httpsUri))
            {
                var client = new ClientWebSocket();
                await client.ConnectAsync(uri, token);
                return client;
            }

            var proxyUri = proxy.GetProxy(httpsUri);
            var tcp = new TcpClient();
            // CONNECT asks the proxy to open a raw TCP tunnel to the chat host's host:port. After
            // a 2xx reply, the stream carries bytes straight to that host.
            await tcp.ConnectAsync(proxyUri.Host, proxyUri.Port);
            var hostPort = uri.Host + ":" + uri.Port;
            Stream stream = tcp.GetStream();
            await WriteAsync(stream, "CONNECT " + hostPort + " HTTP/1.1\r\nHost: " + hostPort + "\r\n\r\n");
            // The status code is the second space-separated word of the reply; for example,
            // "HTTP/1.1 200 Connection established" gives "200". Any code not starting with 2
            // aborts the connection.
            if (!(await ReadHeadAsync(stream)).Split(' ')[1].StartsWith("2"))
                throw new WebSocketException(WebSocketError.Faulted, "Proxy refused " + hostPort);

            // Validated as the app's other HTTPS calls are (ServicePointManager's callback, else the trust store).
            var ssl = new SslStream(stream, false, ServicePointManager.ServerCertificateValidationCallback);
            // TLS starts inside the tunnel, and the chat host's name is used for the server
            // certificate check.
            await ssl.AuthenticateAsClientAsync(uri.Host);

            // The handshake key is the 16 bytes of a new GUID, base64-encoded to 24 characters.
            var key = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            await WriteAsync(ssl, "GET " + uri.PathAndQuery + " HTTP/1.1\r\nHost: " + uri.Host
                + "\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Key: " + key
                + "\r\nSec-WebSocket-Version: 13\r\n\r\n");
            var head = await ReadHeadAsync(ssl);
            string accept;
            // The expected Sec-WebSocket-Accept value is the SHA-1 of the key joined with the
            // protocol's fixed GUID, base64-encoded. The server must echo it back.
            using (var sha1 = SHA1.Create())
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            // Both a 101 status and the matching accept header are required. Otherwise the reply's
            // first line becomes the exception message.
            if (head.Split(' ')[1] != "101" || !head.Contains("Sec-WebSocket-Accept: " + accept))
                throw new WebSocketException(WebSocketError.NotAWebSocket, head.Split('\r')[0]);

            // Wraps the already-upgraded TLS stream as a client WebSocket with 4096-byte buffers,
            // no subprotocol and a 30-second keep-alive.
            return WebSocket.CreateClientWebSocket(ssl, null, 4096, 4096, TimeSpan.FromSeconds(30), false,
                WebSocket.CreateClientBuffer(4096, 4096));
        }

        private static Task WriteAsync(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            return stream.WriteAsync(bytes, 0, bytes.Length);
        }

        private static async Task<string> ReadHeadAsync(Stream stream)
        {
            var head = new StringBuilder();
            var one = new byte[1];
            // Reads one byte at a time so that nothing past the blank line ending the headers is
            // consumed. Any bytes after it belong to the next layer, TLS or WebSocket.
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                // If the stream ends before the blank line, the handshake fails with
                // ConnectionClosedPrematurely.
                if (await stream.ReadAsync(one, 0, 1) == 0)
                    throw new WebSocketException(WebSocketError.ConnectionClosedPrematurely);
                head.Append((char)one[0]);
            }
            return head.ToString();
        }
    }
}
