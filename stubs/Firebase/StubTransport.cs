// Stand-in plumbing (no real counterpart): how the Firebase stand-in reaches the stub server, and Java <-> JSON values.
// Every request goes as plain HTTP to the host the app names (database host, identitytoolkit, remote config host);
// runs point those hosts at the stub server with http_proxy. See stubs/Server/FirebaseHandlers.cs for the server side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
    /// <summary>The HTTP side of the stand-in.</summary>
    internal static class StubTransport
    {
        static readonly Lazy<HttpClient> client = new Lazy<HttpClient>(() =>
        {
            // Listeners hold long-polls open; the default of 2 connections per proxy would starve writes.
            if (ServicePointManager.DefaultConnectionLimit < 64)
            {
                ServicePointManager.DefaultConnectionLimit = 64;
            }
            return new HttpClient(new HttpClientHandler { Proxy = new CurrentProxy(), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(60) };
        });

        /// <summary>The web proxy Mono's web stack uses (http_proxy), looked up at each request.</summary>
        sealed class CurrentProxy : IWebProxy
        {
            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) { return WebRequest.DefaultWebProxy?.GetProxy(destination) ?? destination; }
            public bool IsBypassed(Uri host) { return WebRequest.DefaultWebProxy == null || WebRequest.DefaultWebProxy.IsBypassed(host); }
        }

        /// <summary>Plain-HTTP base address for a host named by an https/http URL (path kept).</summary>
        internal static string HttpBase(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "https" && uri.Scheme != "http"))
            {
                throw new Firebase.Database.DatabaseException("Failed to parse the Firebase Database URL: " + url);
            }
            var builder = new UriBuilder(uri) { Scheme = "http" };
            if (uri.IsDefaultPort)
            {
                builder.Port = -1;
            }
            return builder.Uri.GetLeftPart(UriPartial.Path).TrimEnd('/');
        }

        internal static async Task<Response> SendAsync(HttpMethod method, string url, JToken body)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                if (body != null)
                {
                    request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                }
                using (var response = await client.Value.SendAsync(request).ConfigureAwait(false))
                {
                    var text = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var result = new Response { Status = (int)response.StatusCode, Text = text };
                    if (response.Headers.ETag != null)
                    {
                        result.ETag = response.Headers.ETag.Tag.Trim('"');
                    }
                    return result;
                }
            }
        }

        internal class Response
        {
            public int Status;
            public string Text;
            public string ETag;
            public bool Ok => Status >= 200 && Status < 300;

            public JToken Json()
            {
                if (string.IsNullOrWhiteSpace(Text))
                {
                    return null;
                }
                using (var reader = new JsonTextReader(new System.IO.StringReader(Text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    var token = JToken.ReadFrom(reader);
                    return token.Type == JTokenType.Null ? null : token;
                }
            }
        }

        /// <summary>A Java value as JSON (strings, booleans, numbers, maps; null removes).</summary>
        internal static JToken ToJson(object value)
        {
            switch (value)
            {
                case null: return null;
                case Java.Lang.String s: return new JValue(s.ToString());
                case Java.Lang.Boolean b: return new JValue(b.BooleanValue());
                case Java.Lang.Double d: return new JValue(d.DoubleValue());
                case Java.Lang.Number n: return new JValue(n.LongValue());
                case Java.Util.HashMap map:
                    {
                        var obj = new JObject();
                        foreach (var e in map.Entries)
                        {
                            var child = ToJson(e.Value);
                            if (child != null)
                            {
                                obj[e.Key.ToString()] = child;
                            }
                        }
                        return obj;
                    }
                case System.Collections.IDictionary dict:
                    {
                        var obj = new JObject();
                        foreach (System.Collections.DictionaryEntry e in dict)
                        {
                            var child = ToJson(e.Value);
                            if (child != null)
                            {
                                obj[e.Key.ToString()] = child;
                            }
                        }
                        return obj;
                    }
                case string s: return new JValue(s);
                case bool b: return new JValue(b);
                case int i: return new JValue((long)i);
                case long l: return new JValue(l);
                case double d: return new JValue(d);
                case float f: return new JValue((double)f);
                default:
                    // A List or an array falls to this branch and throws. Firebase's setValue
                    // accepts lists and stores them as children keyed 0, 1, 2 and so on.
                    throw new Firebase.Database.DatabaseException("Failed to serialize value of type " + value.GetType().Name);
            }
        }

        /// <summary>A JSON value as the Java value Firebase hands out (whole numbers come back as Long).</summary>
        internal static Java.Lang.Object ToJava(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            switch (token.Type)
            {
                case JTokenType.String: return new Java.Lang.String((string)token);
                case JTokenType.Boolean: return new Java.Lang.Boolean((bool)token);
                case JTokenType.Integer: return new Java.Lang.Long((long)token);
                case JTokenType.Float:
                    {
                        double d = (double)token;
                        if (Math.Floor(d) == d && Math.Abs(d) < 9e15)
                        {
                            return new Java.Lang.Long((long)d);
                        }
                        return new Java.Lang.Double(d);
                    }
                case JTokenType.Object:
                    {
                        var map = new Java.Util.HashMap();
                        foreach (var p in (JObject)token)
                        {
                            map.Put(new Java.Lang.String(p.Key), ToJava(p.Value));
                        }
                        return map;
                    }
                case JTokenType.Array:
                    {
                        // Firebase hands an array-like node back as a List. Here every JSON array
                        // becomes a HashMap keyed by index, so ["a","b"] reads as
                        // {"0":"a","1":"b"}.
                        var map = new Java.Util.HashMap();
                        int i = 0;
                        foreach (var item in (JArray)token)
                        {
                            map.Put(new Java.Lang.String(i.ToString(CultureInfo.InvariantCulture)), ToJava(item));
                            i++;
                        }
                        return map;
                    }
                default:
                    return null;
            }
        }

        /// <summary>Firebase's key order: keys that are 32-bit integers first (numerically), then the rest (ordinal).</summary>
        internal static int CompareKeys(string a, string b)
        {
            bool ai = int.TryParse(a, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var an);
            bool bi = int.TryParse(b, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var bn);
            if (ai && bi)
            {
                return an.CompareTo(bn);
            }
            if (ai != bi)
            {
                return ai ? -1 : 1;
            }
            return string.CompareOrdinal(a, b);
        }

        /// <summary>Firebase's value order for OrderByChild: null, false, true, numbers, strings, objects; ties by key.</summary>
        internal static int CompareValues(JToken a, JToken b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb)
            {
                return ra.CompareTo(rb);
            }
            switch (ra)
            {
                case 3: return ((double)a).CompareTo((double)b);
                case 4: return string.CompareOrdinal((string)a, (string)b);
                default: return 0;
            }
        }

        static int Rank(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null) return 0;
            if (t.Type == JTokenType.Boolean) return (bool)t ? 2 : 1;
            if (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) return 3;
            if (t.Type == JTokenType.String) return 4;
            return 5;
        }

        internal static IEnumerable<string> SplitPath(string path)
        {
            foreach (var part in (path ?? string.Empty).Split('/'))
            {
                if (part.Length > 0)
                {
                    yield return part;
                }
            }
        }
    }
}
