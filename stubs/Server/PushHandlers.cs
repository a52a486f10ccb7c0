// Stand-in for the push service (Firebase Cloud Messaging): the school's server sends a push to a device's token
// with an admin call on the loopback port; the device's Firebase stand-in fetches the pushes for its token.
//   POST /admin/push {"token":"T","title":"...","text":"...","data":{"notificationType":"MESSENGER"}}
//   GET  http://fcm.googleapis.com/push/<token>     (the device) waits up to 20 s and takes the token's pushes
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// The pushes waiting for each device token; a token is known once its device has asked for its pushes.
    /// </summary>
    public class PushHandlers
    {
        private const int WaitMillis = 20000;
        private readonly Dictionary<string, JArray> _waiting = new Dictionary<string, JArray>();

        public static void Register(Server server)
        {
            var push = new PushHandlers();
            server.Register("loopback", "/admin/push", push.Send);
            server.Register("fcm.googleapis.com", "/push/", push.Fetch);
        }

        private StubResponse Send(StubRequest req)
        {
            if (!req.IsDirect)
                return StubResponse.Text(403, "admin calls only on the loopback port");
            var body = JObject.Parse(req.BodyText);
            var token = (string)body["token"] ?? "";
            lock (_waiting)
            {
                if (!_waiting.TryGetValue(token, out var pushes))
                    return StubResponse.Json(new { error = "UNREGISTERED: no device has this token" }, 404);
                pushes.Add(new JObject { ["title"] = body["title"], ["text"] = body["text"], ["data"] = body["data"] ?? new JObject() });
                Monitor.PulseAll(_waiting);
                return StubResponse.Json(new { token, waiting = pushes.Count });
            }
        }

        private StubResponse Fetch(StubRequest req)
        {
            var token = req.Path.Substring("/push/".Length);
            lock (_waiting)
            {
                if (!_waiting.TryGetValue(token, out var pushes))
                    _waiting[token] = pushes = new JArray();
                var deadline = DateTime.UtcNow.AddMilliseconds(WaitMillis);
                while (pushes.Count == 0 && DateTime.UtcNow < deadline)
                    Monitor.Wait(_waiting, deadline - DateTime.UtcNow);
                _waiting[token] = new JArray();
                return StubResponse.Json(pushes.ToString());
            }
        }
    }
}
