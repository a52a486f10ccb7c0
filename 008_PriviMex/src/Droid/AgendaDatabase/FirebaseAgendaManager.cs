/*
 * Keeps one Agenda object in step with a second, separately named Firebase Realtime Database app
 * on Android. After Authenticate signs in with a custom token, SubscribeToAgenda starts a chain: a
 * persistent capabilities listener, then one-shot reads of istruttori, veicoli and info/build.
 * Each of these is handled by a small listener class that calls back into an Invoke method here.
 * The info/build result picks the node the agenda is read from, and OnDataChange rebuilds the
 * Agenda and raises OnAgendaChanged on each change. Authenticate and Disconnect share a counter,
 * so nested users sign in once and tear down once.
 */
using Android.App;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Plugin.Calendars;
using PriviMex.AgendaDatabase;
using PriviMex.AgendaGuide;
using PriviMex.RealtimeDatabase;
using PriviMex.SettingsService;
using PriviMex.Util;
using System.Threading.Tasks;

namespace PriviMex.Droid.AgendaDatabase
{
    /// <summary>
    /// Acts as its own value listener for the agenda node or query, so OnDataChange below handles
    /// agenda updates, while the helper classes at the end handle the other nodes.
    /// </summary>
    public class FirebaseAgendaManager : Java.Lang.Object, IValueEventListener, IAgenda
    {
        /// <summary>
        /// Raised with null args when the watched snapshot has no value; otherwise it carries the
        /// rebuilt Agenda.
        /// </summary>
        public event AgendaEventHandler OnAgendaChanged;

        /// <summary>
        /// Set by InvokeNodeInfoExistReady to true when info/build exists. It picks the node
        /// GetAgenda listens to and tells BuildAgendaFromJson which layout to parse.
        /// </summary>
        public bool _fromReservationNode;

        private readonly FirebaseApp _secondFirebaseApp;
        private DatabaseReference _databaseReference;
        /// <summary>
        /// Holds whichever node was assigned last: info/build after CheckInfoExist, then
        /// prenotazioni/prenotate or candidati/&lt;id&gt;/guide after GetAgenda. Disconnect
        /// detaches this object only from that last node.
        /// </summary>
        private DatabaseReference _agendaReference;
        /// <summary>
        /// Built on every GetAgenda call, even when the candidate node is used instead, so it is
        /// non-null once GetAgenda has run.
        /// </summary>
        private Query searchQuery;
        private DatabaseReference _capabilitiesReference;
        private IValueEventListener _capabilitiesListener;
        private Agenda _agenda;
        private FirebaseAuth _auth;
        private FirebaseDatabase _database;
        private int _candidateId;
        private string _multisedeId;
        /// <summary>
        /// Count of Authenticate calls not yet matched by Disconnect.
        /// </summary>
        private int _sessionConnected;

        //Constructor
        public FirebaseAgendaManager()
        {
            // One Agenda instance is reused: every Build call fills it, and OnAgendaChanged hands
            // out that same object.
            _agenda = new Agenda(CrossCalendars.Current, new LocalSettingsService());

            FirebaseOptions options = new FirebaseOptions.Builder()
               .SetApplicationId("YOUR_AGENDA_FIREBASE_APP_ID")
               .SetApiKey("YOUR_AGENDA_FIREBASE_API_KEY")
               .SetDatabaseUrl("https://agenda-guide-database.example")
               .Build();

            // Registers a named app so this database runs beside the default Firebase app.
            // Firebase rejects a second InitializeApp under the same name, so one manager can be
            // constructed per process.
            FirebaseApp.InitializeApp(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, options, "agenda_guide");
            _secondFirebaseApp = FirebaseApp.GetInstance("agenda_guide");
        }

        /// <summary>
        /// Server-side authentication with a Custom Token
        /// </summary>
        public async Task Authenticate()
        {
            // Only the first caller signs in. Example: two Authenticate calls sign in once and
            // leave the counter at 2; the first Disconnect drops it to 1 and releases nothing, and
            // the second drops it to 0, removes the listeners and signs out.
            if (_sessionConnected == 0)
            {
                var token = await FirebaseTokenRegistration.GetAgendaToken();

                _auth = FirebaseAuth.GetInstance(_secondFirebaseApp);
                await _auth.SignInWithCustomTokenAsync(token);
            }

            ++_sessionConnected;

            // Set on every call. SubscribeToAgenda dereferences it, so Authenticate must complete
            // first.
            _database = FirebaseDatabase.GetInstance(_secondFirebaseApp);
        }

        public void Disconnect()
        {
            --_sessionConnected;

            if (_sessionConnected == 0)
            {
                if (_agendaReference != null)
                {
                    _agendaReference.RemoveEventListener(this);
                }

                if (searchQuery != null)
                {
                    searchQuery.RemoveEventListener(this);
                }

                if (_capabilitiesReference != null && _capabilitiesListener != null)
                {
                    _capabilitiesReference.RemoveEventListener(_capabilitiesListener);
                }

                if (_auth != null)
                {
                    _auth.SignOut();
                }
            }
        }

        #region IValueEventListener Override methods

        public void OnCancelled(DatabaseError error) { }

        public void OnDataChange(DataSnapshot snapshot)
        {
            if (OnAgendaChanged != null && snapshot != null)
            {
                // An empty node is reported as null args rather than as an empty Agenda.
                if (snapshot.Value == null)
                {
                    OnAgendaChanged.Invoke(this, null);
                    return;
                }

                // The flag tells the Agenda which layout the snapshot has: a query result over
                // prenotazioni/prenotate, or the candidate's own guide node.
                _agenda.BuildAgendaFromJson(new CrossDataSnapshot(snapshot).ToParserJson(), _fromReservationNode);
                OnAgendaChanged.Invoke(this, new AgendaEventArgs(_agenda));
            }
        }

        #endregion

        /// <summary>
        /// Stores the ids used in every later path and starts the load chain.
        /// </summary>
        public void SubscribeToAgenda(string multisedeId, int candidateId)
        {
            _candidateId = candidateId;
            _multisedeId = multisedeId;

            _databaseReference = _database.Reference;
            GetCapabilities();
        }

        private void GetInstructors()
        {
            // Read once; the result arrives in InstructorValueEventListener, which calls
            // InvokeInstructorsReady.
            var instructorsRef = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("istruttori");
            instructorsRef.AddListenerForSingleValueEvent(new InstructorValueEventListener(this));
        }

        private void GetVehicles()
        {
            var vehiclesRef = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("veicoli");
            vehiclesRef.AddListenerForSingleValueEvent(new VehicleValueEventListener(this));
        }

        private void GetAgenda()
        {
            _agendaReference = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("prenotazioni").Child("prenotate");
            // Matches the children of prenotazioni/prenotate whose id_web_candidato equals the
            // candidate id, so only that candidate's entries reach OnDataChange.
            searchQuery = _agendaReference.OrderByChild("id_web_candidato").EqualTo(_candidateId);
            
            if (_fromReservationNode)
            {
                searchQuery.AddValueEventListener(this);
            }
            else
            {
                // When info/build is missing, entries come from candidati/<candidateId>/guide
                // instead, which replaces the reference set above.
                _agendaReference = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("candidati").Child(_candidateId.ToString()).Child("guide");
                _agendaReference.AddValueEventListener(this);
            }
        }

        /// <summary>
        /// Step two: store instructors, then read vehicles. The order capabilities, instructors,
        /// vehicles, info/build, agenda means every Build call has run before the agenda listener
        /// is attached.
        /// </summary>
        public void InvokeInstructorsReady(ParserJsonEventArgs eventArgs)
        {
            _agenda.BuildInstructorsFromJson(eventArgs.ParserJson);
            GetVehicles();
        }

        /// <summary>
        /// Step three: store vehicles, then check info/build.
        /// </summary>
        public void InvokeVehiclesReady(ParserJsonEventArgs eventArgs)
        {
            _agenda.BuildVechiclesFromJson(eventArgs.ParserJson);
            CheckInfoExist();
        }

        public void GetCapabilities()
        {
            var capabilitiesRef = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("capabilities");
            // This listener stays attached until Disconnect, so every later capabilities change
            // rebuilds them and runs the instructors, vehicles and agenda chain again.
            _capabilitiesReference = capabilitiesRef;
            _capabilitiesListener = new CapabilitiesValueEventListener(this);
            capabilitiesRef.AddValueEventListener(_capabilitiesListener);
        }

        /// <summary>
        /// Writes the given UTC string to messaggi/last_open/&lt;candidateId&gt;, overwriting any
        /// earlier value. SubscribeToAgenda must have set the reference and ids first.
        /// </summary>
        public void SendAgendaOpened(string utcDateTime)
        {
           var lastOpenRef = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("messaggi").Child("last_open");
           lastOpenRef.Child(_candidateId.ToString()).SetValue(utcDateTime);
        }

        public void CheckInfoExist()
        {
            // Points _agendaReference at info/build only for this single read; GetAgenda replaces
            // it right after.
            _agendaReference = _databaseReference.Child("autoscuole").Child(_multisedeId).Child("info").Child("build");
            _agendaReference.AddListenerForSingleValueEvent(new NodeInfoExistEventListener(this));
        }

        public void InvokeNodeInfoExistReady(bool exists)
        {
            // Only the node's presence counts, not its content.
            _fromReservationNode = exists;
            GetAgenda();
        }

        public void InvokeCapabilitiesReady(ParserJsonEventArgs eventArgs)
        {
            // Step one: store capabilities, then read instructors.
            _agenda.BuildCapabilitiesFromJson(eventArgs.ParserJson);
            GetInstructors();
        }
    }

    #region EventListener Classes

    /// <summary>
    /// One-shot reader for veicoli; a missing node is passed on as a null ParserJson.
    /// </summary>
    class VehicleValueEventListener : Java.Lang.Object, IValueEventListener
    {
        private IAgenda firebaseAgendaManager;

        public VehicleValueEventListener(IAgenda firebaseAgendaManager)
        {
            this.firebaseAgendaManager = firebaseAgendaManager;
        }

        public void OnCancelled(DatabaseError error)
        {}

        public void OnDataChange(DataSnapshot snapshot)
        {
            var exists = snapshot.Exists();
            ParserJson parserJson = null;

            if (exists)
                parserJson = new CrossDataSnapshot(snapshot).ToParserJson();

            var eventArgs = new ParserJsonEventArgs(parserJson);
            firebaseAgendaManager.InvokeVehiclesReady(eventArgs);
        }
    }

    /// <summary>
    /// Same pattern as the vehicle listener, for istruttori.
    /// </summary>
    class InstructorValueEventListener : Java.Lang.Object, IValueEventListener
    {
        private IAgenda firebaseAgendaManager;

        public InstructorValueEventListener(IAgenda firebaseAgendaManager)
        {
            this.firebaseAgendaManager = firebaseAgendaManager;
        }

        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            var exists = snapshot.Exists();
            ParserJson parserJson = null;

            if (exists)
                parserJson = new CrossDataSnapshot(snapshot).ToParserJson();

            var eventArgs = new ParserJsonEventArgs(parserJson);
            firebaseAgendaManager.InvokeInstructorsReady(eventArgs);
        }
    }

    /// <summary>
    /// Reports only whether info/build exists and never reads its content.
    /// </summary>
    class NodeInfoExistEventListener : Java.Lang.Object, IValueEventListener
    {
        private IAgenda firebaseAgendaManager;

        public NodeInfoExistEventListener(IAgenda firebaseAgendaManager)
        {
            this.firebaseAgendaManager = firebaseAgendaManager;
        }

        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            bool exists = snapshot.Exists();
            firebaseAgendaManager.InvokeNodeInfoExistReady(exists);
        }
    }

    class CapabilitiesValueEventListener : Java.Lang.Object, IValueEventListener
    {
        private IAgenda firebaseAgendaManager;

        public CapabilitiesValueEventListener(IAgenda firebaseAgendaManager)
        {
            this.firebaseAgendaManager = firebaseAgendaManager;
        }

        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            var exists = snapshot.Exists();
            ParserJson parserJson = null;

            // A missing capabilities node still moves the chain on, with a null ParserJson.
            if (exists)
                parserJson = new CrossDataSnapshot(snapshot).ToParserJson();

            var eventArgs = new ParserJsonEventArgs(parserJson);
            firebaseAgendaManager.InvokeCapabilitiesReady(eventArgs);
        }
    }
    #endregion
}
