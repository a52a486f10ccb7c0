// Stand-in for the token service auth.quizserver.example (FirebaseTokenRegistration) and its clock (/get/utc/time).
using System;
using System.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Issues one token per POST to /token, /agendaToken, /servicesToken, /geolocalizzazioneToken and
    /// /autenticazioneSimulatoreToken when the form carries the app's "dravofen" field, and keeps them in
    /// the state so other handlers (the Firebase replacement) can check them with IsValid.
    /// </summary>
    public class Tokens
    {
        private static readonly string[] Kinds = { "token", "agendaToken", "servicesToken", "geolocalizzazioneToken", "autenticazioneSimulatoreToken" };
        private readonly State _state;

        public Tokens(State state)
        {
            _state = state;
        }

        public StubResponse Handle(StubRequest req)
        {
            var name = req.Path.Trim('/');
            if (name.Equals("get/utc/time", StringComparison.OrdinalIgnoreCase))
                return StubResponse.Text(200, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"));
            var kind = Kinds.FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (kind == null)
                return StubResponse.Text(404, "Not found");
            if (req.Method != "POST" || !req.Form().TryGetValue("dravofen", out var secret) || secret.Length == 0)
                return StubResponse.Text(403, "Forbidden");
            var token = new Token { Value = kind + "." + Guid.NewGuid().ToString("N"), Kind = kind, Issued = DateTime.UtcNow };
            lock (_state)
            {
                _state.Tokens.Add(token);
                _state.Save();
            }
            return StubResponse.Text(200, token.Value);
        }

        /// <summary>True for a token this service issued in the last hour.</summary>
        public bool IsValid(string token)
        {
            lock (_state)
                return _state.Tokens.Any(t => t.Value == token && t.Issued > DateTime.UtcNow.AddHours(-1));
        }
    }
}
