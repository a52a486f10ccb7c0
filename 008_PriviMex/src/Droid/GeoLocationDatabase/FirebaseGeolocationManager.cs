/*
 * Connects the Android app to a separately named Firebase app and uses its Realtime Database for
 * three things: publishing this device's location and interest flags, looking up the contact
 * assigned to the app, and running a two-way chat. Authenticate must complete first, because it
 * assigns the database handle that every other method reads. Lookups and chat messages arrive
 * asynchronously. The two listener classes receive Firebase callbacks, wrap the snapshots and call
 * back into the manager, which parses them and raises OnContactDemoChanged or
 * OnNewContactDemoMessage. LoadDrivingSchoolChat opens the chat paths that SendChatMessage and
 * Disconnect later use.
 */
using System;
using System.Threading.Tasks;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Java.Util;
using Plugin.CurrentActivity;
using PriviMex.ContactDemo.Chat;
using PriviMex.GeoLocationDatabase;
using PriviMex.Util;
using PriviMex.Droid.Utils;
using PriviMex.RealtimeDatabase;

namespace PriviMex.Droid.GeoLocationDatabase
{
    public class FirebaseGeolocationManager : Java.Lang.Object, IGeolocation
    {
        public event ContactDemoEventHandler OnContactDemoChanged;
        public event ContactDemoMessageEventHandler OnNewContactDemoMessage;
        
        /// <summary>
        /// True from the moment a sign-in starts, not only after it succeeds; it is reset on
        /// failure and by Disconnect.
        /// </summary>
        private bool authenticated;
        /// <summary>
        /// Task of the latest sign-in attempt, shared so that overlapping callers finish together
        /// and see the same success or exception.
        /// </summary>
        private Task _pendingAuthentication;

        /// <summary>
        /// Named secondary app, kept apart from the default Firebase app so that its auth and
        /// database state don't mix with it.
        /// </summary>
        private readonly FirebaseApp _secondFirebaseApp;

        private FirebaseAuth _auth;
        private FirebaseDatabase _database;
        private DatabaseReference _chatCustomerDatabase;
        private DatabaseReference _chatCandidateDatabase;

        private ChatEventListener _chatCustomerEventListener;
        private ChatEventListener _chatCandidateEventListener;
        
        public FirebaseGeolocationManager()
        {
            FirebaseOptions options = new FirebaseOptions.Builder()
                .SetApplicationId("<FIREBASE_APP_ID>")
                .SetApiKey("<FIREBASE_API_KEY>")
                .SetDatabaseUrl("https://geolocalizzazione-database.example")
                .Build();

            // Firebase rejects a second app registered under the same name, so constructing this
            // class twice in one process fails on this call; GetInstance then fetches the app by
            // that name.
            FirebaseApp.InitializeApp(CrossCurrentActivity.Current.AppContext, options, "geolocalizzazione");
            _secondFirebaseApp = FirebaseApp.GetInstance("geolocalizzazione");
        }

        public async Task Authenticate()
        {
            // Callers that arrive during or after a sign-in just await its task; if that attempt
            // failed, awaiting rethrows its exception.
            if (authenticated)
            {
                if (_pendingAuthentication != null)
                    await _pendingAuthentication;
                return;
            }

            // The flag is set before the awaits; a second call made while sign-in is still
            // pending waits for it.
            authenticated = true;
            TaskCompletionSource<bool> pending = new TaskCompletionSource<bool>();
            _pendingAuthentication = pending.Task;

            try
            {
                //Token di autenticazione
                string token = await FirebaseTokenRegistration.GetGeolocationToken();

                //Autentico
                _auth = FirebaseAuth.GetInstance(_secondFirebaseApp);
                // If token retrieval or sign-in throws, execution jumps to the catch before
                // _database is assigned.
                await _auth.SignInWithCustomTokenAsync(token);

                ///Instanzio il database
                _database = FirebaseDatabase.GetInstance(_secondFirebaseApp);
                // _database is only set here, so every method that reads it needs a completed
                // Authenticate.
                pending.SetResult(true);
            }
            catch (Exception e)
            {
                // Clearing the flag lets the next call retry from scratch, while SetException
                // hands the failure to callers already waiting.
                authenticated = false;
                pending.SetException(e);
                throw;
            }
        }

        public void Disconnect()
        {
            if (_auth != null)
            {
                _auth.SignOut();
                _auth = null;
            }

            // Listeners are detached before the references are dropped, because afterwards there
            // is nothing to call RemoveEventListener on.
            if (_chatCustomerDatabase != null)
            {
                _chatCustomerDatabase.RemoveEventListener(_chatCustomerEventListener);
                _chatCustomerDatabase = null;
            }
            
            if (_chatCandidateDatabase != null)
            {
                _chatCandidateDatabase.RemoveEventListener(_chatCandidateEventListener);
                _chatCandidateDatabase = null;
            }

            // Resetting the flag makes the next Authenticate sign in again with a fresh token.
            authenticated = false;
        }

        public void SetInterestedIn(GeoLocationInterestedInEntry entry)
        {
            // Writes the date string under customers/{DrivingSchoolId}/{AppId}/interested or
            // .../refused, depending on entry.Interested.
            _database.Reference
                .Child("customers")
                .Child(entry.DrivingSchoolId.ToString())
                .Child(entry.NotificationSettings.AppId)
                .Child(entry.Interested ? "interested" : "refused")
                .SetValue(JavaCast.ToJavaObject(entry.Date.ToString()));
        }
        
        public void SetLocation(GeolocationEntry entry)
        {
            DatabaseReference reference = _database.Reference;
            
            HashMap hashMap = new HashMap();
            
            hashMap.Put(JavaCast.ToJavaObject("username"), JavaCast.ToJavaObject(entry.Username));
            hashMap.Put(JavaCast.ToJavaObject("kid"), JavaCast.ToJavaObject(entry.Kid));
            hashMap.Put(JavaCast.ToJavaObject("lat360k"), JavaCast.ToJavaObject(entry.Coordinates.GetLatitudeForDravofenServices()));
            hashMap.Put(JavaCast.ToJavaObject("lon360k"), JavaCast.ToJavaObject(entry.Coordinates.GetLongitudeForDravofenServices()));
            hashMap.Put(JavaCast.ToJavaObject("timestamp"), JavaCast.ToJavaObject(entry.Date));
            hashMap.Put(JavaCast.ToJavaObject("regid"), JavaCast.ToJavaObject(entry.NotificationSettings.RegistrationId));

            // SetValue replaces the whole info node, so any key not in this map is removed from
            // it.
            reference.Child("apps").Child(entry.NotificationSettings.AppId).Child("info").SetValue(hashMap);
        }

        public void SearchContactDemo(PriviMex.Notifications.NotificationSettings ns)
        {
            // Reads apps/{AppId} once; the result comes back through AppIdEventListener into
            // InvokeAppIdReady.
            _database.Reference
                .Child("apps").Child(ns.AppId)
                .AddListenerForSingleValueEvent(new AppIdEventListener(this));
        }
        
        public void InvokeAppIdReady(ParserJsonEventArgs eventArgs)
        {
            // Stays 0 when the node, its contact child or contact/id is missing; for example
            // {"contact":{"id":42}} yields 42.
            long customerContactDemoId = 0;
            if (eventArgs.ParserJson != null && eventArgs.ParserJson.ChildExist("contact") && eventArgs.ParserJson.Child("contact").ChildExist("id"))
            {
                customerContactDemoId = eventArgs.ParserJson.Child("contact").GetIntValue("id");
            }

            OnContactDemoChanged.Invoke(this, new ContactDemoEventArgs(customerContactDemoId));
        }

        public void LoadDrivingSchoolChat(PriviMex.Notifications.NotificationSettings ns, int contactDemoId)
        {
            // The out path carries messages from the other side; its listener gets false, so those
            // messages get IsMine false.
            _chatCustomerDatabase = _database.Reference
                .Child("chats").Child(contactDemoId.ToString()).Child(ns.AppId)
                .Child("out");

            // The in path is where SendChatMessage writes; its listener gets true, so the user's
            // own sent messages echo back with IsMine true.
            _chatCandidateDatabase = _database.Reference
                .Child("chats").Child(contactDemoId.ToString()).Child(ns.AppId)
                .Child("in");

            _chatCustomerEventListener = new ChatEventListener(this, false);
            _chatCandidateEventListener = new ChatEventListener(this, true);
            
            // A child listener fires OnChildAdded once for each existing message and then for
            // every new one, so chat history is delivered on attach.
            _chatCustomerDatabase.AddChildEventListener(_chatCustomerEventListener);
            _chatCandidateDatabase.AddChildEventListener(_chatCandidateEventListener);
        }

        public void InvokeNewContactDemoMessage(CrossDataSnapshotEventArgs eventArgs, bool candidateMessages)
        {
            // A null snapshot comes from ChatEventListener when the child no longer exists;
            // nothing is raised for it.
            if (eventArgs.CrossDataSnapshot == null)
                return;
            
            ParserJson message_json = eventArgs.CrossDataSnapshot.ToParserJson();

            ContactDemoMessageEventArgs contactDemoEventArgs = new ContactDemoMessageEventArgs(new SContactDemoMessage
            {
                Timestamp = message_json.GetIntValue("timestamp"),
                Text = message_json.GetStringValue("text"),
                Id = eventArgs.CrossDataSnapshot.GetKey(),
                IsMine = candidateMessages
            });
            
            OnNewContactDemoMessage.Invoke(this, contactDemoEventArgs);
        }

        public void SendChatMessage(SContactDemoMessage message)
        {
            // Push creates a child with a unique key under the in path; this requires
            // LoadDrivingSchoolChat to have set _chatCandidateDatabase.
            DatabaseReference reference = _chatCandidateDatabase.Push();

            HashMap hashMap = new HashMap();

            hashMap.Put(JavaCast.ToJavaObject("timestamp"), JavaCast.ToJavaObject(message.Timestamp));
            hashMap.Put(JavaCast.ToJavaObject("text"), JavaCast.ToJavaObject(message.Text));

            reference.SetValue(hashMap);
        }

        public void RemoveEntry(PriviMex.Notifications.NotificationSettings ns)
        {
            // Deletes the app's whole node, both the info written by SetLocation and the contact
            // data read by SearchContactDemo.
            _database.Reference
                .Child("apps").Child(ns.AppId).RemoveValue();
        }
    }

    /// <summary>
    /// Child listener attached to one chat path; the flag passed in fixes IsMine for every message
    /// it reports.
    /// </summary>
    class ChatEventListener : Java.Lang.Object, IChildEventListener
    {
        private PriviMex.GeoLocationDatabase.IGeolocation GeolocationManager;
        private bool _candidateMessages;

        public ChatEventListener(PriviMex.GeoLocationDatabase.IGeolocation geolocationManager, bool candidateMessages)
        {
            GeolocationManager = geolocationManager;
            _candidateMessages = candidateMessages;
        }
        
        /// <summary>
        /// Only additions are forwarded; cancellations, edits, moves and removals are ignored.
        /// </summary>
        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnChildAdded(DataSnapshot snapshot, string previousChildName)
        {
            CrossDataSnapshot s = snapshot.Exists() ? new CrossDataSnapshot(snapshot) : null;
            GeolocationManager.InvokeNewContactDemoMessage(new CrossDataSnapshotEventArgs(s), _candidateMessages);
        }

        public void OnChildChanged(DataSnapshot snapshot, string previousChildName)
        {
        }

        public void OnChildMoved(DataSnapshot snapshot, string previousChildName)
        {
        }

        public void OnChildRemoved(DataSnapshot snapshot)
        {
        }
    }
    
    /// <summary>
    /// One-shot value listener for SearchContactDemo.
    /// </summary>
    class AppIdEventListener : Java.Lang.Object, IValueEventListener
    {
        private PriviMex.GeoLocationDatabase.IGeolocation GeolocationManager;

        public AppIdEventListener(PriviMex.GeoLocationDatabase.IGeolocation geolocationManager)
        {
            GeolocationManager = geolocationManager;
        }

        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            // A missing apps/{AppId} node becomes null JSON, which InvokeAppIdReady turns into
            // contact id 0.
            ParserJson infoJson = snapshot.Exists() ? new CrossDataSnapshot(snapshot).ToParserJson() : null;
            GeolocationManager.InvokeAppIdReady(new ParserJsonEventArgs(infoJson));
        }
    }
}
