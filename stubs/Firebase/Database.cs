// Stand-in for Firebase.Database (Xamarin.Firebase.Database): references, queries, snapshots and listeners over the
// stub server's JSON tree (REST: GET/PUT/PATCH/DELETE <db host>/<path>.json). Listeners are kept up to date by one
// long-poll per database (GET /.json?shallow=true&wait=<etag>); on every change each listened node is read again and
// value/child events are raised from the difference, whoever made the change. Queries: OrderByChild + EqualTo.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public interface IValueEventListener
    {
        void OnCancelled(DatabaseError error);
        void OnDataChange(DataSnapshot snapshot);
    }

    public interface IChildEventListener
    {
        void OnCancelled(DatabaseError error);
        void OnChildAdded(DataSnapshot snapshot, string previousChildName);
        void OnChildChanged(DataSnapshot snapshot, string previousChildName);
        void OnChildMoved(DataSnapshot snapshot, string previousChildName);
        void OnChildRemoved(DataSnapshot snapshot);
    }

    /// <summary>An error reported to a listener (a refused or failed read).</summary>
    public class DatabaseError : Java.Lang.Object
    {
        internal DatabaseError(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override string ToString() { return "DatabaseError: " + Message; }
    }

    public class DatabaseException : Exception
    {
        public DatabaseException(string message) : base(message) { }
    }

    /// <summary>Iteration over a snapshot's children.</summary>
    public static class IterableExtensions
    {
        public static System.Collections.IEnumerable ToEnumerable(this Java.Lang.IIterable source) { return source.Items; }

    }

    /// <summary>An immutable copy of the data at a location.</summary>
    public class DataSnapshot : Java.Lang.Object
    {
        readonly JToken data;
        readonly bool queryOrder;

        internal DataSnapshot(DatabaseReference reference, JToken data, bool queryOrder = false)
        {
            Ref = reference;
            this.data = data;
            this.queryOrder = queryOrder;
        }

        internal DatabaseReference Ref { get; }
        public string Key => Ref.Key;
        public Java.Lang.Object Value => StubTransport.ToJava(data);
        public bool HasChildren => data is JObject o && o.Count > 0;

        public bool Exists() { return data != null; }

        /// <summary>
        /// useExportFormat is ignored and the plain value is returned; in Firebase, true gives the
        /// export format with priority data.
        /// </summary>
        public Java.Lang.Object GetValue(bool useExportFormat) { return Value; }

        public DataSnapshot Child(string path)
        {
            JToken node = data;
            foreach (var part in StubTransport.SplitPath(path))
            {
                node = (node as JObject)?[part];
            }
            return new DataSnapshot(Ref.Child(path), node);
        }

        /// <summary>The children in key order, or in the query's order for a query's result.</summary>
        public Java.Lang.IIterable Children
        {
            get
            {
                var list = new List<DataSnapshot>();
                if (data is JObject o)
                {
                    var keys = o.Properties().Select(p => p.Name).ToList();
                    if (!queryOrder)
                    {
                        keys.Sort(StubTransport.CompareKeys);
                    }
                    foreach (var key in keys)
                    {
                        list.Add(new DataSnapshot(Ref.Child(key), o[key]));
                    }
                }
                return new Java.Lang.Iterable(list);
            }
        }

        public override string ToString() { return "DataSnapshot { key = " + Key + ", value = " + (data?.ToString(Newtonsoft.Json.Formatting.None) ?? "null") + " }"; }
    }

    /// <summary>The entry point to one database (one per app).</summary>
    public class FirebaseDatabase : Java.Lang.Object
    {
        static readonly Dictionary<string, FirebaseDatabase> instances = new Dictionary<string, FirebaseDatabase>();

        readonly object gate = new object();
        readonly List<Registration> registrations = new List<Registration>();
        Task queue = Task.FromResult(0);
        bool polling;

        FirebaseDatabase(FirebaseApp app)
        {
            App = app;
            BaseUrl = StubTransport.HttpBase(app.Options.DatabaseUrl);
        }

        internal FirebaseApp App { get; }
        internal string BaseUrl { get; }

        public static FirebaseDatabase GetInstance(FirebaseApp app)
        {
            lock (instances)
            {
                if (!instances.TryGetValue(app.Name, out var db))
                {
                    db = new FirebaseDatabase(app);
                    instances[app.Name] = db;
                }
                return db;
            }
        }

        public DatabaseReference Reference => new DatabaseReference(this, string.Empty);

        internal string Url(string path, string query)
        {
            var url = BaseUrl + "/" + string.Join("/", StubTransport.SplitPath(path).Select(Uri.EscapeDataString)) + ".json";
            var args = new List<string>();
            var idToken = Auth.FirebaseAuth.IdTokenOf(App);
            if (idToken != null)
            {
                args.Add("auth=" + Uri.EscapeDataString(idToken));
            }
            if (!string.IsNullOrEmpty(query))
            {
                args.Add(query);
            }
            return args.Count == 0 ? url : url + "?" + string.Join("&", args);
        }

        /// <summary>Runs requests one after the other, so a read sees the writes made before it.</summary>
        internal Task Enqueue(Func<Task> work)
        {
            lock (gate)
            {
                var next = queue.ContinueWith(_ => work(), TaskScheduler.Default).Unwrap();
                queue = next.ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        Console.Error.WriteLine("[firebase] " + t.Exception.GetBaseException().Message);
                    }
                }, TaskScheduler.Default);
                return next;
            }
        }

        internal Task Write(HttpMethod method, string path, JToken body)
        {
            return Enqueue(async () =>
            {
                // A network failure faults the returned task at once, unlike Firebase, which keeps
                // writes made while offline and sends them when it reconnects.
                var response = await StubTransport.SendAsync(method, Url(path, null), body).ConfigureAwait(false);
                if (!response.Ok)
                {
                    throw new DatabaseException("Write to " + path + " failed: " + response.Status + " " + response.Text);
                }
                // Listeners learn of a write only after the server accepts it and every listened
                // node is read again, unlike Firebase, which raises local events at once before
                // the server confirms.
                RefreshAll();
            });
        }

        internal void Add(Registration registration)
        {
            lock (gate)
            {
                registrations.Add(registration);
            }
            Enqueue(registration.Refresh);
            if (!registration.Once)
            {
                StartPolling();
            }
        }

        internal void Remove(object listener)
        {
            lock (gate)
            {
                foreach (var r in registrations.Where(r => ReferenceEquals(r.Listener, listener)).ToList())
                {
                    r.Active = false;
                    registrations.Remove(r);
                }
            }
        }

        internal void Remove(Registration registration)
        {
            lock (gate)
            {
                registration.Active = false;
                registrations.Remove(registration);
            }
        }

        void RefreshAll()
        {
            List<Registration> current;
            lock (gate)
            {
                current = registrations.Where(r => !r.Once).ToList();
            }
            foreach (var r in current)
            {
                Enqueue(r.Refresh);
            }
        }

        void StartPolling()
        {
            lock (gate)
            {
                if (polling)
                {
                    return;
                }
                polling = true;
            }
            Task.Run(PollLoop);
        }

        async Task PollLoop()
        {
            string version = null;
            bool reported = false;
            while (true)
            {
                lock (gate)
                {
                    if (!registrations.Any(r => !r.Once))
                    {
                        polling = false;
                        return;
                    }
                }
                try
                {
                    var query = "shallow=true" + (version != null ? "&wait=" + Uri.EscapeDataString(version) : string.Empty);
                    var response = await StubTransport.SendAsync(HttpMethod.Get, Url(string.Empty, query), null).ConfigureAwait(false);
                    if (!response.Ok)
                    {
                        await Task.Delay(1000).ConfigureAwait(false);
                        continue;
                    }
                    reported = false;
                    if (response.ETag != version)
                    {
                        version = response.ETag;
                        RefreshAll();
                    }
                }
                catch (Exception e)
                {
                    // Reported once per outage; the loop keeps trying every second.
                    if (!reported)
                    {
                        Console.Error.WriteLine("[firebase] " + BaseUrl + " unreachable: " + e.GetBaseException().Message);
                        reported = true;
                    }
                    await Task.Delay(1000).ConfigureAwait(false);
                }
            }
        }
    }

    /// <summary>What a query selects: children ordered by a child's value, optionally equal to a value.</summary>
    internal class QuerySpec
    {
        public string OrderBy;
        public JToken EqualTo;

        public bool IsDefault => OrderBy == null && EqualTo == null;

        public QuerySpec Copy() { return (QuerySpec)MemberwiseClone(); }

        JToken SortValue(KeyValuePair<string, JToken> child)
        {
            JToken node = child.Value;
            foreach (var part in StubTransport.SplitPath(OrderBy))
            {
                node = (node as JObject)?[part];
            }
            return node;
        }

        /// <summary>The selected children of a node, in query order (null when none).</summary>
        public JToken Apply(JToken data)
        {
            if (!(data is JObject obj))
            {
                return IsDefault ? data : null;
            }
            var children = obj.Properties().Select(p => new KeyValuePair<string, JToken>(p.Name, p.Value)).ToList();
            children.Sort((a, b) => StubTransport.CompareKeys(a.Key, b.Key));
            if (OrderBy != null)
            {
                children = children.OrderBy(c => SortValue(c), Comparer<JToken>.Create(StubTransport.CompareValues)).ToList();
            }
            if (EqualTo != null)
            {
                children = children.Where(c => StubTransport.CompareValues(SortValue(c), EqualTo) == 0).ToList();
            }
            if (children.Count == 0)
            {
                return null;
            }
            var result = new JObject();
            foreach (var c in children)
            {
                result[c.Key] = c.Value;
            }
            return result;
        }
    }

    /// <summary>A listener attached to a query.</summary>
    internal class Registration
    {
        /// <summary>
        /// Callbacks are posted to the synchronization context current when the listener was added,
        /// or run on the request or polling thread when there was none; Firebase on Android
        /// delivers them on the main thread.
        /// </summary>
        readonly SynchronizationContext context = SynchronizationContext.Current;
        JToken last;
        bool initialized;

        public Registration(Query query, object listener, bool once)
        {
            Query = query;
            Listener = listener;
            Once = once;
        }

        public Query Query { get; }
        public object Listener { get; }
        public bool Once { get; }
        public bool Active = true;

        public async Task Refresh()
        {
            if (!Active)
            {
                return;
            }
            var db = Query.Database;
            StubTransport.Response response;
            try
            {
                response = await StubTransport.SendAsync(HttpMethod.Get, db.Url(Query.Path, null), null).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A failed request cancels a single-value read, unlike Firebase, which waits for
                // the connection to return; a continuous listener just stays in place for the next
                // change.
                if (Once)
                {
                    Cancel(new DatabaseError("Read of " + Query.Path + " failed: " + e.GetBaseException().Message));
                }
                return;
            }
            if (!response.Ok)
            {
                Cancel(new DatabaseError("Listen at " + Query.Path + " failed: " + response.Status + " " + response.Text));
                return;
            }
            var data = Query.Spec.Apply(response.Json());
            if (initialized && JToken.DeepEquals(last, data))
            {
                return;
            }
            var previous = last;
            var first = !initialized;
            last = data;
            initialized = true;
            if (Once)
            {
                db.Remove(this);
            }
            Dispatch(() => Fire(previous, data, first));
        }

        void Cancel(DatabaseError error)
        {
            Query.Database.Remove(this);
            Dispatch(() =>
            {
                (Listener as IValueEventListener)?.OnCancelled(error);
                (Listener as IChildEventListener)?.OnCancelled(error);
            });
        }

        void Fire(JToken previous, JToken data, bool first)
        {
            if (Listener is IValueEventListener valueListener)
            {
                valueListener.OnDataChange(new DataSnapshot(Query.Ref, data, !Query.Spec.IsDefault));
                return;
            }
            // OnChildMoved is never raised here, so a child whose position changes gets at most
            // OnChildChanged, unlike Firebase, which reports moves in ordered queries.
            var childListener = (IChildEventListener)Listener;
            var before = (previous as JObject) ?? new JObject();
            var after = (data as JObject) ?? new JObject();
            foreach (var p in before.Properties().ToList())
            {
                if (after[p.Name] == null && Active)
                {
                    childListener.OnChildRemoved(new DataSnapshot(Query.Ref.Child(p.Name), p.Value));
                }
            }
            string previousKey = null;
            foreach (var p in after.Properties().ToList())
            {
                if (!Active)
                {
                    return;
                }
                var old = before[p.Name];
                var snapshot = new DataSnapshot(Query.Ref.Child(p.Name), p.Value);
                if (old == null)
                {
                    childListener.OnChildAdded(snapshot, previousKey);
                }
                else if (!JToken.DeepEquals(old, p.Value))
                {
                    childListener.OnChildChanged(snapshot, previousKey);
                }
                previousKey = p.Name;
            }
        }

        void Dispatch(Action action)
        {
            SendOrPostCallback run = _ =>
            {
                if (!Active && !Once)
                {
                    return;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[firebase] listener at " + Query.Path + " threw: " + e);
                }
            };
            if (context != null)
            {
                context.Post(run, null);
            }
            else
            {
                run(null);
            }
        }
    }

    /// <summary>A location with an optional ordering and filter.</summary>
    public class Query : Java.Lang.Object
    {
        internal Query(FirebaseDatabase database, string path, QuerySpec spec)
        {
            Database = database;
            Path = path;
            Spec = spec;
        }

        internal FirebaseDatabase Database { get; }
        internal string Path { get; }
        internal QuerySpec Spec { get; }

        internal DatabaseReference Ref => new DatabaseReference(Database, Path);

        Query With(Action<QuerySpec> change)
        {
            var spec = Spec.Copy();
            change(spec);
            return new Query(Database, Path, spec);
        }

        public Query OrderByChild(string path) { return With(s => s.OrderBy = path); }

        /// <summary>
        /// Only numeric equality is offered; Firebase also has EqualTo for strings and booleans.
        /// </summary>
        public Query EqualTo(double value) { return With(s => s.EqualTo = new JValue(value)); }

        public IValueEventListener AddValueEventListener(IValueEventListener listener)
        {
            Database.Add(new Registration(this, listener, false));
            return listener;
        }

        public void AddListenerForSingleValueEvent(IValueEventListener listener)
        {
            Database.Add(new Registration(this, listener, true));
        }

        public IChildEventListener AddChildEventListener(IChildEventListener listener)
        {
            Database.Add(new Registration(this, listener, false));
            return listener;
        }

        /// <summary>
        /// Drops the listener from every query of this database, not just this one, whereas
        /// Firebase removes it only from the query it is called on.
        /// </summary>
        public void RemoveEventListener(IValueEventListener listener) { Database.Remove(listener); }

        public void RemoveEventListener(IChildEventListener listener) { Database.Remove(listener); }
    }

    /// <summary>A location in the database; reads through Query, writes here.</summary>
    public class DatabaseReference : Query
    {
        static readonly Random random = new Random();
        const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";

        internal DatabaseReference(FirebaseDatabase database, string path) : base(database, path, new QuerySpec()) { }

        public string Key
        {
            get
            {
                var parts = StubTransport.SplitPath(Path).ToList();
                return parts.Count == 0 ? null : parts[parts.Count - 1];
            }
        }

        public DatabaseReference Child(string pathString)
        {
            if (pathString == null)
            {
                throw new Java.Lang.NullPointerException("Can't pass null for argument 'pathString' in child()");
            }
            return new DatabaseReference(Database, string.Join("/", StubTransport.SplitPath(Path).Concat(StubTransport.SplitPath(pathString))));
        }

        /// <summary>A child with a new time-ordered unique key (20 characters, as Firebase makes them).</summary>
        public DatabaseReference Push()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var chars = new char[20];
            for (int i = 7; i >= 0; i--)
            {
                chars[i] = PushChars[(int)(now % 64)];
                now /= 64;
            }
            // Each call draws twelve fresh random characters, so two keys pushed in the same
            // millisecond need not sort in call order; Firebase increments the random part instead
            // to keep that order.
            lock (random)
            {
                for (int i = 8; i < 20; i++)
                {
                    chars[i] = PushChars[random.Next(64)];
                }
            }
            return Child(new string(chars));
        }

        public Task SetValue(Java.Lang.Object value)
        {
            var json = StubTransport.ToJson(value);
            return json == null ? RemoveValue() : Database.Write(HttpMethod.Put, Path, json);
        }

        public Task RemoveValue() { return Database.Write(new HttpMethod("DELETE"), Path, null); }

        public Task UpdateChildrenAsync(IDictionary<string, Java.Lang.Object> update)
        {
            var body = new JObject();
            foreach (var e in update)
            {
                body[e.Key] = StubTransport.ToJson(e.Value) ?? JValue.CreateNull();
            }
            return Database.Write(new HttpMethod("PATCH"), Path, body);
        }

        public override string ToString() { return Database.BaseUrl + "/" + Path; }
    }
}
