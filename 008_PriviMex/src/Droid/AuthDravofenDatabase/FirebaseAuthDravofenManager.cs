/*
 * Signs in to a separately named Firebase app with a custom token, then writes a candidate's idweb
 * under authentication_request/<session id> in that app's database. Authenticate must succeed
 * before Login, because Login writes nothing while _database is unset. Disconnect signs out when a
 * sign-in object exists.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

using Firebase;
using Firebase.Database;
using Firebase.Auth;
using Android.Content;
using System;

using PriviMex.Util;
using PriviMex.Droid.Utils;
using PriviMex.AuthDravofenDatabase;
using PriviMex.RealtimeDatabase;

namespace PriviMex.Droid.AuthDravofenDatabase
{
	class FirebaseAuthDravofenManager : Java.Lang.Object, IValueEventListener, IAuthDravofen
	{
		private readonly FirebaseApp _secondFirebaseApp;
		private FirebaseAuth _auth;
		private FirebaseDatabase _database;
		private string _sessionId;

        public FirebaseAuthDravofenManager()
        {
			FirebaseOptions options = new FirebaseOptions.Builder()
				.SetApplicationId("YOUR_AUTH_FIREBASE_APP_ID")
				.SetApiKey("YOUR_AUTH_FIREBASE_API_KEY")
				.SetDatabaseUrl("https://authentication-database.example/")
				.Build();

            // The named registration keeps this app apart from the default app; the same name
            // cannot be registered twice in one process.
            FirebaseApp.InitializeApp(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, options, "authentication");
			_secondFirebaseApp = Firebase.FirebaseApp.GetInstance("authentication");

		}

		public async Task<bool> Authenticate()
		{
			var token = await FirebaseTokenRegistration.GetAuthDravofenToken();

			_auth = FirebaseAuth.GetInstance(_secondFirebaseApp);
			var authResult = await _auth.SignInWithCustomTokenAsync(token);
			
			_database = FirebaseDatabase.GetInstance(_secondFirebaseApp);

			// True only when sign-in produced a user and the database instance was obtained.
			return authResult.User != null && _database != null;
		}

		public async Task<bool> Login(String idSessione, long candidateId)
		{
			_sessionId = idSessione;

			// Example: an empty session id, a candidateId of 0, or no prior Authenticate gives
			// false and writes nothing.
			bool canLogIn = !String.IsNullOrEmpty(_sessionId) && candidateId > 0 && _database != null;

			if (canLogIn)
			{
				var updateRequest = new Dictionary<string, Java.Lang.Object>()
				{
					{"idweb", JavaCast.ToJavaObject(candidateId) },
				};

				// UpdateChildrenAsync changes only the idweb key and leaves other children of this
				// session node in place.
				await _database.Reference.Child("authentication_request").Child(_sessionId).UpdateChildrenAsync(updateRequest);
			}

			return canLogIn;
		}

        public void Disconnect()
        {
			_auth?.SignOut();
		}

        public void OnCancelled(DatabaseError error)
        {

        }

        public void OnDataChange(DataSnapshot snapshot)
        {

        }
    }
}
