// Stand-in for the servers the app names: a loopback HTTP proxy that answers for every host itself.
//
// Registration API (for handlers in other files of this program):
//   server.Register(host, pathPrefix, handler);
//     host       "api.quizservice.example" (case-insensitive), "*" for any host, or "loopback" for
//                requests sent straight to the server's own port (never proxied: admin calls);
//     pathPrefix "/token" etc., case-insensitive; the longest matching prefix wins;
//     handler    Func<StubRequest, StubResponse>: build the answer from req.Method, req.Host, req.Path,
//                req.Query, req.Headers, req.Body / req.BodyText / req.Form(). Return
//                StubResponse.Text/Json/Bytes(...). To keep the connection for yourself (websocket),
//                write to req.Connection and return StubResponse.Hijacked.
//   Add one line per handler file in Program.Start, e.g.  MyHandlers.Register(server);
// Requests reach it three ways: through http_proxy with an absolute URI (plain HTTP), through CONNECT
// (HTTPS, TLS ended here with a host certificate signed by the server's own CA), or straight to the
// loopback port (req.IsDirect: only these may use the /admin/ calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PriviMex.StubServer
{
    /// <summary>
    /// One HTTP request as a handler sees it.
    /// </summary>
    public class StubRequest
    {
        public string Method;
        public string Scheme;
        public string Host;
        public int Port;
        public string Path;
        public string Query;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public bool IsDirect;
        public Stream Connection;

        public string BodyText => Encoding.UTF8.GetString(Body);

        public string Header(string name) => Headers.TryGetValue(name, out var v) ? v : null;

        /// <summary>
        /// Fields of a form body (application/x-www-form-urlencoded) or of the query string.
        /// </summary>
        public Dictionary<string, string> Form()
        {
            var text = Body.Length > 0 ? BodyText : (Query ?? "");
            var form = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var pair in text.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq);
                string v = eq < 0 ? "" : pair.Substring(eq + 1);
                form[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
            }
            return form;
        }
    }

    /// <summary>
    /// One HTTP answer.
    /// </summary>
    public class StubResponse
    {
        public static readonly StubResponse Hijacked = new StubResponse();

        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static StubResponse Text(int status, string text) =>
            new StubResponse { Status = status, Body = Encoding.UTF8.GetBytes(text ?? "") };

        public static StubResponse Json(object value, int status = 200) =>
            new StubResponse { Status = status, ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(value is string s ? s : JsonConvert.SerializeObject(value)) };

        public static StubResponse Bytes(string contentType, byte[] body) =>
            new StubResponse { ContentType = contentType, Body = body };
    }

    /// <summary>
    /// The loopback listener: proxy (absolute URIs and CONNECT), TLS ending, and the host/path dispatcher.
    /// </summary>
    public class Server
    {
        private readonly List<Tuple<string, string, Func<StubRequest, StubResponse>>> _routes = new List<Tuple<string, string, Func<StubRequest, StubResponse>>>();
        private readonly Certificates _certificates;
        private TcpListener _listener;

        public int Port { get; private set; }

        public Server(Certificates certificates)
        {
            _certificates = certificates;
        }

        public void Register(string host, string pathPrefix, Func<StubRequest, StubResponse> handler)
        {
            lock (_routes)
                _routes.Add(Tuple.Create(host.ToLowerInvariant(), pathPrefix, handler));
        }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "stub-accept" }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() =>
                {
                    using (client)
                    {
                        try
                        {
                            Serve(client.GetStream(), null, 0);
                        }
                        catch (Exception e) when (e is IOException || e is AuthenticationException || e is ObjectDisposedException || e is SocketException)
                        {
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("stub server: " + e);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Reads requests off one connection until it closes; tunnelHost is set inside a CONNECT tunnel.
        /// </summary>
        private void Serve(Stream stream, string tunnelHost, int tunnelPort)
        {
            var input = new LineReader(stream);
            while (true)
            {
                string requestLine = input.ReadLine();
                if (string.IsNullOrEmpty(requestLine))
                    return;
                var parts = requestLine.Split(' ');
                if (parts.Length < 3)
                    return;
                var req = new StubRequest { Method = parts[0].ToUpperInvariant(), Connection = stream };
                string line;
                while (!string.IsNullOrEmpty(line = input.ReadLine()))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                        req.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }

                if (req.Method == "CONNECT")
                {
                    var hostPort = parts[1].Split(':');
                    var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Flush();
                    var ssl = new SslStream(stream, false);
                    // A real HTTPS proxy hands the tunnel's bytes on to the named host without
                    // reading them. This stub instead serves the decrypted requests itself,
                    // through its own routes, by recursing into Serve with the host and port taken
                    // from the CONNECT line.
                    ssl.AuthenticateAsServer(_certificates.ForHost(hostPort[0]), false, SslProtocols.Tls12, false);
                    Serve(ssl, hostPort[0], hostPort.Length > 1 ? int.Parse(hostPort[1]) : 443);
                    return;
                }

                string target = parts[1];
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var uri = new Uri(target);
                    req.Scheme = uri.Scheme;
                    req.Host = uri.Host;
                    req.Port = uri.Port;
                    target = uri.PathAndQuery;
                }
                else
                {
                    var host = (req.Header("Host") ?? "127.0.0.1").Split(':')[0];
                    req.Scheme = tunnelHost != null ? "https" : "http";
                    req.Host = tunnelHost ?? host;
                    req.Port = tunnelHost != null ? tunnelPort : Port;
                    req.IsDirect = tunnelHost == null;
                }
                int q = target.IndexOf('?');
                req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
                req.Query = q < 0 ? "" : target.Substring(q + 1);

                if (string.Equals(req.Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    stream.Write(cont, 0, cont.Length);
                    stream.Flush();
                }
                if (req.Header("Content-Length") is string length)
                    req.Body = input.ReadBytes(int.Parse(length));
                else if (string.Equals(req.Header("Transfer-Encoding"), "chunked", StringComparison.OrdinalIgnoreCase))
                    req.Body = input.ReadChunked();

                var response = Dispatch(req);
                if (response == StubResponse.Hijacked)
                    return;
                bool close = string.Equals(req.Header("Connection"), "close", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(req.Header("Proxy-Connection"), "close", StringComparison.OrdinalIgnoreCase);
                Write(stream, response, !close);
                if (close)
                    return;
            }
        }

        private StubResponse Dispatch(StubRequest req)
        {
            Func<StubRequest, StubResponse> handler = null;
            int best = -1;
            lock (_routes)
            {
                foreach (var route in _routes)
                {
                    bool hostMatch = route.Item1 == "*" || string.Equals(route.Item1, req.Host, StringComparison.OrdinalIgnoreCase)
                        || (req.IsDirect && route.Item1 == "loopback");
                    if (hostMatch && req.Path.StartsWith(route.Item2, StringComparison.OrdinalIgnoreCase) && route.Item2.Length > best)
                    {
                        best = route.Item2.Length;
                        handler = route.Item3;
                    }
                }
            }
            // A real forwarding proxy would pass an unmatched request on to its host. Here a
            // request that no registered route matches gets a 404 naming the scheme, host and
            // path.
            if (handler == null)
                return StubResponse.Text(404, "No stub for " + req.Scheme + "://" + req.Host + req.Path);
            try
            {
                return handler(req);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("stub server: " + req.Method + " " + req.Host + req.Path + ": " + e);
                return StubResponse.Text(500, e.Message);
            }
        }

        private static void Write(Stream stream, StubResponse response, bool keepAlive)
        {
            var head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(Reason(response.Status)).Append("\r\n");
            head.Append("Date: ").Append(DateTime.UtcNow.ToString("R")).Append("\r\n");
            head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
            foreach (var h in response.Headers)
                head.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            head.Append(keepAlive ? "Connection: keep-alive\r\n\r\n" : "Connection: close\r\n\r\n");
            var bytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }

        private static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 403: return "Forbidden";
                case 404: return "Not Found";
                case 500: return "Internal Server Error";
                // Any status other than these five gets the reason phrase "Status" instead of its
                // standard phrase, so 401 goes out as "401 Status". HTTP clients act on the
                // number, not the phrase.
                default: return "Status";
            }
        }

        /// <summary>
        /// Reads CRLF lines and exact byte counts from a stream without reading past them.
        /// </summary>
        private class LineReader
        {
            private readonly Stream _stream;
            private readonly byte[] _buffer = new byte[8192];
            private int _pos, _len;

            public LineReader(Stream stream)
            {
                _stream = stream;
            }

            private int ReadByte()
            {
                if (_pos == _len)
                {
                    _len = _stream.Read(_buffer, 0, _buffer.Length);
                    _pos = 0;
                    if (_len <= 0)
                        return -1;
                }
                return _buffer[_pos++];
            }

            public string ReadLine()
            {
                var line = new StringBuilder();
                int b;
                while ((b = ReadByte()) >= 0 && b != '\n')
                {
                    if (b != '\r')
                        line.Append((char)b);
                }
                return b < 0 && line.Length == 0 ? null : line.ToString();
            }

            public byte[] ReadBytes(int count)
            {
                var result = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    int b = ReadByte();
                    if (b < 0)
                        throw new IOException("connection closed in body");
                    result[i] = (byte)b;
                }
                return result;
            }

            public byte[] ReadChunked()
            {
                var body = new MemoryStream();
                while (true)
                {
                    int size = Convert.ToInt32(ReadLine().Split(';')[0].Trim(), 16);
                    if (size == 0)
                    {
                        while (!string.IsNullOrEmpty(ReadLine()))
                        {
                        }
                        return body.ToArray();
                    }
                    var chunk = ReadBytes(size);
                    body.Write(chunk, 0, chunk.Length);
                    ReadLine();
                }
            }
        }
    }
}
