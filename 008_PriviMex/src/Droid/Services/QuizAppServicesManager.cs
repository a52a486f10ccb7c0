/*
 * Watches and writes one account's record on a second Firebase app, kept apart from the default
 * app under its own name. The constructor gets or creates that app. Authenticate must run next: it
 * signs in with a custom token and sets _database, which ServicesNode needs for subscribing,
 * sending the app id and updating statistics. SubscribeToServices registers this object as the
 * value listener, so OnDataChange raises OnStateChanged. Disconnect detaches the listener and
 * signs out.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using PriviMex.Droid.Utils;
using PriviMex.RealtimeDatabase;
using PriviMex.Services.RealtimeDatabase;
using PriviMex.SessioneDatabase.Model;
using PriviMex.Util;

namespace PriviMex.Droid.Services
{
    /// <summary>
    /// The account's cloud record on its own named Firebase app, "quizapp_services":
    /// &lt;QuizAppServices&gt;/&lt;access code&gt;/{app_id, statistiche{id_school, lista_dispositivi/&lt;app id&gt;}}.
    /// OnStateChanged reports the record each time it changes; a record without app_id is reported as null.
    /// </summary>
    public class QuizAppServicesManager : Java.Lang.Object, IServicesManager, IValueEventListener
    {
        private const string AppName = "quizapp_services";

        public event ServicesEventHandler OnStateChanged;

        private readonly FirebaseApp _secondFirebaseApp;
        private FirebaseAuth _auth;
        private FirebaseDatabase _database;
        private DatabaseReference _servicesReference;

        public QuizAppServicesManager()
        {
            FirebaseOptions options = new FirebaseOptions.Builder()
                .SetApplicationId("YOUR_SERVICES_FIREBASE_APP_ID")
                .SetApiKey("YOUR_SERVICES_FIREBASE_API_KEY")
                .SetDatabaseUrl("https://quizapp-services-database.example")
                .Build();

            // GetInstance throws IllegalStateException when no app of that name exists yet. The
            // first manager therefore initializes the app with the options, and later managers
            // reuse it.
            try
            {
                _secondFirebaseApp = FirebaseApp.GetInstance(AppName);
            }
            catch (Java.Lang.IllegalStateException)
            {
                _secondFirebaseApp = FirebaseApp.InitializeApp(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, options, AppName);
            }
        }

        /// <summary>
        /// Server-side authentication with a Custom Token
        /// </summary>
        public async Task Authenticate()
        {
            var token = await FirebaseTokenRegistration.GetServicesToken();

            _auth = FirebaseAuth.GetInstance(_secondFirebaseApp);
            await _auth.SignInWithCustomTokenAsync(token);

            // _database is only set after a successful sign-in. Calling ServicesNode before
            // Authenticate finishes reads a null _database and throws.
            _database = FirebaseDatabase.GetInstance(_secondFirebaseApp);
        }

        public void SubscribeToServices(string codiceAttivo)
        {
            // The old listener is removed first, so at most one record is watched and old
            // callbacks stop.
            if (_servicesReference != null)
            {
                _servicesReference.RemoveEventListener(this);
            }

            // Without a code there is no record to watch.
            _servicesReference = string.IsNullOrEmpty(codiceAttivo) ? null : ServicesNode(codiceAttivo);
            _servicesReference?.AddValueEventListener(this);
        }

        public void Disconnect()
        {
            if (_servicesReference != null)
            {
                _servicesReference.RemoveEventListener(this);
                _servicesReference = null;
            }

            // Sign-out happens after the listener is removed, so no further changes are reported.
            // _database is kept and can still be used.
            if (_auth != null)
            {
                _auth.SignOut();
                _auth = null;
            }
        }

        public void SendStoredAppId(string codiceAttivo, string storedAppId)
        {
            // With no stored id there is nothing to claim; writing null would delete the record's app_id.
            if (string.IsNullOrEmpty(storedAppId))
            {
                return;
            }

            ServicesNode(codiceAttivo).Child(FirebaseDatabaseFields.AppId).SetValue(JavaCast.ToJavaObject(storedAppId));
        }

        public void UpdateStatistics(string codiceAttivo, int idSchool, string storedAppId, string deviceInfo)
        {
            // The school id is always part of the update. For example, storedAppId "abc" adds a
            // DeviceList + "/abc" key. UpdateChildrenAsync writes only the listed paths, so other
            // devices' entries under Statistics stay as they are.
            var update = new Dictionary<string, Java.Lang.Object>()
            {
                { FirebaseDatabaseFields.IdAutoscuola, JavaCast.ToJavaObject(idSchool) },
            };
            if (!string.IsNullOrEmpty(storedAppId))
            {
                update.Add(FirebaseDatabaseFields.DeviceList + "/" + storedAppId, JavaCast.ToJavaObject(deviceInfo));
            }

            // The returned task is not awaited: the method returns before the write completes, and
            // write errors are not seen here.
            ServicesNode(codiceAttivo).Child(FirebaseDatabaseFields.Statistics).UpdateChildrenAsync(update);
        }

        private DatabaseReference ServicesNode(string codiceAttivo)
        {
            return _database.Reference.Child(FirebaseDatabaseFields.QuizAppServices).Child(codiceAttivo);
        }

        /// <summary>
        /// Cancelled reads are ignored; OnStateChanged is not raised.
        /// </summary>
        public void OnCancelled(DatabaseError error)
        {
        }

        public void OnDataChange(DataSnapshot snapshot)
        {
            var record = new CrossDataSnapshot(snapshot);

            // Without an app_id there is nothing to compare: the manager then sends this device's id again.
            if (!record.Exists() || !record.ChildExist(FirebaseDatabaseFields.AppId))
            {
                OnStateChanged?.Invoke(this, null);
                return;
            }

            // The whole record is passed as parsed JSON to CloudServices.
            OnStateChanged?.Invoke(this, new ServicesEventArgs(new CloudServices(record.ToParserJson())));
        }
    }
}
