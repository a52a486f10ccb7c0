/*
 * Keeps the interactive classroom session in step with a second Firebase app registered under the
 * name aula_interattiva. Authenticate must run first: it signs in with a custom token and sets
 * _database, which every path and write uses. SubscribeToSession attaches this object as the value
 * listener of one session node. OnDataChange then rebuilds CurrentSession on each change, or
 * raises OnSessionClosed once the node is gone. The writes for subscriptions, answers and player
 * readiness go under the subscribed session; SendInviteStatus takes its session id as an argument.
 * Exists and HasInvitedToRoom each read once and report through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using PriviMex.Droid.Utils;
using PriviMex.RealtimeDatabase;
using PriviMex.RealtimeDatabase.Interface;
using PriviMex.RealtimeDatabase.Model;
using PriviMex.Util;

namespace PriviMex.Droid.RealtimeDatabase
{
    /// <summary>
    /// The interactive classroom on its own named Firebase app, "aula_interattiva":
    /// aula_interattiva/sessioni_aula/&lt;session id&gt; is followed while subscribed; the terminal,
    /// the answers, the player state and the invite answers are written under it.
    /// </summary>
    public class FirebaseSessioneManager : Java.Lang.Object, ISessioneManager, IValueEventListener
    {
        /// <summary>
        /// The name the extra Firebase app is registered and looked up by; it keeps this database
        /// apart from the default app.
        /// </summary>
        private const string AppName = "aula_interattiva";

        public event SessioneEventHandler OnStateChanged;
        public event SessioneEventHandler OnSessionClosed;
        public event SessioneExistsEventHandler OnSessionExists;
        public event SessioneRoomsEventHandler OnSessionRooms;

        /// <summary>
        /// The last session read from the subscribed node; it is null before the first change,
        /// after a close and after Disconnect.
        /// </summary>
        public Sessione CurrentSession { get; set; }

        private readonly FirebaseApp _secondFirebaseApp;
        private FirebaseAuth _auth;
        private FirebaseDatabase _database;
        private DatabaseReference _sessionReference;
        /// <summary>
        /// Set by SubscribeToSession and used by the write methods, so subscribing must come before
        /// them.
        /// </summary>
        private string _sessionId;

        public FirebaseSessioneManager()
        {
            // These options are used only when no app of this name is registered yet.
            FirebaseOptions options = new FirebaseOptions.Builder()
                .SetApplicationId("YOUR_AULA_FIREBASE_APP_ID")
                .SetApiKey("YOUR_AULA_FIREBASE_API_KEY")
                .SetDatabaseUrl("https://aula-interattiva-database.example")
                .Build();

            // CrossSessionManager may build the manager more than once; the app is registered once.
            try
            {
                // GetInstance throws IllegalStateException when the name is not registered, and
                // the catch then registers it with the current app context.
                _secondFirebaseApp = FirebaseApp.GetInstance(AppName);
            }
            catch (Java.Lang.IllegalStateException)
            {
                _secondFirebaseApp = FirebaseApp.InitializeApp(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, options, AppName);
            }
        }

        /// <summary>
        /// Custom-token sign-in; returns the seconds the device clock is ahead of the token server.
        /// </summary>
        public async Task<double> Authenticate()
        {
            // Gets the token and the device-time delta before signing in.
            var tokenInfo = await FirebaseTokenRegistration.GetAulaToken();

            _auth = FirebaseAuth.GetInstance(_secondFirebaseApp);
            await _auth.SignInWithCustomTokenAsync(tokenInfo.Token);

            _database = FirebaseDatabase.GetInstance(_secondFirebaseApp);
            return tokenInfo.DeltaSecoondsWithDeviceTime;
        }

        public void Disconnect()
        {
            if (_sessionReference != null)
            {
                // The listener is removed before sign-out, so OnDataChange gets no more changes.
                _sessionReference.RemoveEventListener(this);
                _sessionReference = null;
            }
            CurrentSession = null;

            if (_auth != null)
            {
                _auth.SignOut();
                _auth = null;
            }
        }

        public void SubscribeToSession(string sessionId)
        {
            if (_sessionReference != null)
            {
                // Only one session is followed: the listener on the previous node comes off before
                // the new one goes on.
                _sessionReference.RemoveEventListener(this);
            }
            _sessionId = sessionId;
            _sessionReference = SessionNode(sessionId);
            _sessionReference.AddValueEventListener(this);
        }

        public void SendSubscription(long candidateId)
        {
            // The Java API needs Java objects, so the values are boxed with JavaCast; a connected
            // flag of 1 marks the terminal as connected.
            var terminale = new Dictionary<string, Java.Lang.Object>()
            {
                { FirebaseDatabaseFields.IdCandidato, JavaCast.ToJavaObject(candidateId) },
                { FirebaseDatabaseFields.Connesso, JavaCast.ToJavaObject(1L) },
            };
            // Push makes a new unique child each time, so every call adds a terminal entry rather
            // than updating one.
            SessionNode(_sessionId).Child(FirebaseDatabaseFields.TerminaliConnessi).Push().UpdateChildrenAsync(terminale);
        }

        public void RemoveSubscription(long candidateId)
        {
            // The key is looked up in the last session read; without a session or a matching entry
            // nothing is written.
            var key = CurrentSession?.GetSubscriptionKey(candidateId);
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            // The entry stays in place; only its connected flag is set to 0.
            SessionNode(_sessionId).Child(FirebaseDatabaseFields.TerminaliConnessi).Child(key).Child(FirebaseDatabaseFields.Connesso).SetValue(JavaCast.ToJavaObject(0L));
        }

        public bool HasSubscription(long candidateId)
        {
            return CurrentSession != null && CurrentSession.HasSubscription(candidateId);
        }

        /// <summary>
        /// One answer per candidate: a second answer to the same poll replaces the first.
        /// </summary>
        public Risposta SendAnswer(bool answer, long candidateId)
        {
            var risposta = new Risposta { Esito = answer, IdCandidato = candidateId };
            var map = risposta.ToMap().ToDictionary(e => e.Key, e => JavaCast.ToJavaObject(e.Value));
            // Keyed by candidate id, so the write lands on the same child each time; it is not
            // awaited and the Risposta returns at once.
            SessionNode(_sessionId).Child(FirebaseDatabaseFields.Sondaggio).Child(FirebaseDatabaseFields.Risposte).Child(candidateId.ToString()).UpdateChildrenAsync(map);
            return risposta;
        }

        public void SendPlayerStatus(long candidateId)
        {
            SessionNode(_sessionId).Child(FirebaseDatabaseFields.PlayerPronti).Child(candidateId.ToString()).SetValue(JavaCast.ToJavaObject(true));
        }

        public void SendInviteStatus(long candidateId, int answer, string sessionId)
        {
            // The answer is stored as a long, keyed by candidate id, in the meeting's candidate
            // list of the given session, so no subscription is needed.
            SessionNode(sessionId).Child(FirebaseDatabaseFields.Meeting).Child(FirebaseDatabaseFields.ListaCandidati).Child(candidateId.ToString()).SetValue(JavaCast.ToJavaObject((long)answer));
        }

        public void Exists(string sessionId)
        {
            // A single read: the room is built only when the node exists, otherwise the event
            // carries null.
            SessionNode(sessionId).AddListenerForSingleValueEvent(new SingleValueListener(snapshot =>
            {
                var json = new CrossDataSnapshot(snapshot).ToParserJson();
                var exists = json.Exists();
                InvokeSessionExists(new SessioneExistsEventArgs(exists, exists ? new Sessione(json, sessionId).Room : null));
            }));
        }

        public void InvokeSessionExists(SessioneExistsEventArgs eventArgs)
        {
            OnSessionExists?.Invoke(this, eventArgs);
        }

        public void InvokeRoomsExists(SessioneRoomsEventArgs eventArgs)
        {
            OnSessionRooms?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// The rooms of the school's sessions (meeting/id_school) this candidate is listed in.
        /// </summary>
        public Task HasInvitedToRoom(string multisedeId)
        {
            var done = new TaskCompletionSource<bool>();
            var candidateId = App.Candidate.GetId().ToString();
            // Reads every session once and filters them on the device.
            _database.Reference.Child(FirebaseDatabaseFields.AulaInterattiva).Child(FirebaseDatabaseFields.SessioniAula)
                .AddListenerForSingleValueEvent(new SingleValueListener(snapshot =>
                {
                    var rooms = new List<AulaRoom>();
                    foreach (var session in new CrossDataSnapshot(snapshot).GetChildren())
                    {
                        var meeting = session.ToParserJson().Child(FirebaseDatabaseFields.Meeting);
                        // A session counts only when its meeting's school id equals multisedeId
                        // and its candidate list has this candidate's id as a child.
                        if (meeting.GetStringValue(FirebaseDatabaseFields.IdAutoscuola) == multisedeId
                            && meeting.Child(FirebaseDatabaseFields.ListaCandidati).ChildExist(candidateId))
                        {
                            rooms.Add(new AulaRoom(meeting, session.GetKey()));
                        }
                    }
                    // Handlers run before the task completes, so a caller awaiting it finds the
                    // rooms already delivered.
                    InvokeRoomsExists(new SessioneRoomsEventArgs(rooms));
                    done.TrySetResult(true);
                }, error => done.TrySetException(new Exception(error.Message))));
            return done.Task;
        }

        private DatabaseReference SessionNode(string sessionId)
        {
            // _database is set by Authenticate, so every path built here needs that call first.
            return _database.Reference.Child(FirebaseDatabaseFields.AulaInterattiva).Child(FirebaseDatabaseFields.SessioniAula).Child(sessionId);
        }

        public void OnCancelled(DatabaseError error)
        {
        }

        /// <summary>
        /// A removed session node closes the session; any other change is a new state.
        /// </summary>
        public void OnDataChange(DataSnapshot snapshot)
        {
            var json = new CrossDataSnapshot(snapshot).ToParserJson();
            if (!json.Exists())
            {
                // The closed session is kept for the event, and CurrentSession is cleared first,
                // so handlers already see it as null.
                var closed = CurrentSession;
                CurrentSession = null;
                OnSessionClosed?.Invoke(this, new SessioneEventArgs(closed));
                return;
            }

            // Each change builds a new Sessione from the whole node, tagged with the subscribed
            // id.
            CurrentSession = new Sessione(json, _sessionId);
            OnStateChanged?.Invoke(this, new SessioneEventArgs(CurrentSession));
        }

        /// <summary>
        /// Listener for one read.
        /// </summary>
        class SingleValueListener : Java.Lang.Object, IValueEventListener
        {
            private readonly Action<DataSnapshot> _onData;
            private readonly Action<DatabaseError> _onError;

            public SingleValueListener(Action<DataSnapshot> onData, Action<DatabaseError> onError = null)
            {
                _onData = onData;
                _onError = onError;
            }

            public void OnCancelled(DatabaseError error)
            {
                // Without an error action, a cancelled read is dropped.
                _onError?.Invoke(error);
            }

            public void OnDataChange(DataSnapshot snapshot)
            {
                _onData(snapshot);
            }
        }
    }
}
