// Stand-in for Firebase.Auth (Xamarin.Firebase.Auth): custom-token sign-in and sign-out per app. Sign-in posts the
// token to identitytoolkit.googleapis.com (the stub server checks it was issued by the token service and answers an
// id token); the database stand-in then sends that id token with every request (?auth=...).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Auth
{
    /// <summary>A signed-in user.</summary>
    public class FirebaseUser : Java.Lang.Object
    {
        internal FirebaseUser(string uid, string idToken)
        {
            Uid = uid;
            IdToken = idToken;
        }

        internal string Uid { get; }
        internal string IdToken { get; }
    }

    public interface IAuthResult
    {
        FirebaseUser User { get; }
    }

    class AuthResult : Java.Lang.Object, IAuthResult
    {
        public AuthResult(FirebaseUser user) { User = user; }
        public FirebaseUser User { get; }
    }

    /// <summary>Sign-in refused by the server.</summary>
    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(string errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public string ErrorCode { get; }
    }

    /// <summary>The auth state of one app.</summary>
    public class FirebaseAuth : Java.Lang.Object
    {
        const string SignInUrl = "http://identitytoolkit.googleapis.com/v1/accounts:signInWithCustomToken";
        static readonly Dictionary<string, FirebaseAuth> instances = new Dictionary<string, FirebaseAuth>();

        readonly FirebaseApp app;

        FirebaseAuth(FirebaseApp app) { this.app = app; }

        public static FirebaseAuth GetInstance(FirebaseApp app)
        {
            lock (instances)
            {
                if (!instances.TryGetValue(app.Name, out var auth))
                {
                    auth = new FirebaseAuth(app);
                    instances[app.Name] = auth;
                }
                return auth;
            }
        }

        /// <summary>
        /// Held only in memory, so each new process starts signed out, unlike Firebase, which keeps
        /// the signed-in user across restarts.
        /// </summary>
        internal FirebaseUser CurrentUser { get; private set; }

        internal static string IdTokenOf(FirebaseApp app)
        {
            lock (instances)
            {
                // The stored id token is returned as is and never renewed, unlike Firebase, which
                // refreshes id tokens before they expire.
                return instances.TryGetValue(app.Name, out var auth) ? auth.CurrentUser?.IdToken : null;
            }
        }

        public async Task<IAuthResult> SignInWithCustomTokenAsync(string token)
        {
            var body = new JObject { ["token"] = token, ["returnSecureToken"] = true };
            var response = await StubTransport.SendAsync(HttpMethod.Post, SignInUrl + "?key=" + Uri.EscapeDataString(app.Options.ApiKey ?? string.Empty), body).ConfigureAwait(false);
            var json = response.Json() as JObject;
            if (!response.Ok || json == null)
            {
                var message = (string)json?["error"]?["message"] ?? ("HTTP " + response.Status);
                // Every refusal maps to ERROR_INVALID_CUSTOM_TOKEN, whereas Firebase gives
                // distinct codes by cause.
                throw new FirebaseAuthException("ERROR_INVALID_CUSTOM_TOKEN", "The custom token format is incorrect or was refused: " + message);
            }
            CurrentUser = new FirebaseUser((string)json["localId"], (string)json["idToken"]);
            return new AuthResult(CurrentUser);
        }

        public void SignOut()
        {
            CurrentUser = null;
        }
    }
}
