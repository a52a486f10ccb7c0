/*
 * Models one session read from the realtime database through ParserJson. SetSessioneFromJSON fills
 * state, video, poll, connected terminals and meeting room from the node, and the query methods
 * answer questions about connected candidates and session age. The sessionId must be stored before
 * parsing because it is handed on to AulaRoom. BuildSession re-parses into an existing object
 * using whatever SessionId that object already has, which is empty by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriviMex.Util;

namespace PriviMex.RealtimeDatabase.Model
{
    // Una sessione rappresenta tutti i dati scaricati da realtime database.
    public class Sessione
    {
		// La sessione dura al massimo due ore.
	    private const Int64 IntervalInSeconds = 7200;

        public EStatoAulaInterattiva Stato { get; set; }
        public long IdRisorsa { get; set; }
        public long Kid { get; set; } // Id Autoscuola

        public Video Video { get; set; }
		public DateTime DataCreazione { get; set; }
		public String NomeAutoscuola { get; set; } 
		public Sondaggio Sondaggio { get; set; }
		public List<TerminaleConnesso> TerminaliConnessi { get; set; }
        public AulaRoom Room { get; set; }

		private String SessionId = String.Empty;

        public Sessione(EStatoAulaInterattiva stato)
        {
            Stato = stato;
        }
        public Sessione(ParserJson sessionejson, String sessionId)
        {
            SessionId = sessionId;
            SetSessioneFromJSON(sessionejson);
        }
        public Sessione() { }
        public void SetSessioneFromJSON(ParserJson sessionejson)
        {
            // A null or missing node leaves every property untouched, so TerminaliConnessi and
            // Room stay null on objects made with the other constructors.
            if (sessionejson != null && sessionejson.Exists())
            {
                if (sessionejson.ChildExist("stato_sessione"))
                    Stato = (EStatoAulaInterattiva)sessionejson.GetIntValue("stato_sessione");

                if (sessionejson.ChildExist("id_risorsa"))
                    IdRisorsa = sessionejson.GetIntValue("id_risorsa");

                if (sessionejson.ChildExist("data_creazione"))
                    DataCreazione = sessionejson.GetDateTimeValue("data_creazione");

                // The name is fixed text, not read from the node.
                NomeAutoscuola = "Autoscuola";

                if (sessionejson.ChildExist("kid"))
                    Kid = sessionejson.GetIntValue("kid");

                if (sessionejson.ChildExist("video"))
                    Video = new Video(sessionejson.Child("video"));

                if (sessionejson.ChildExist("sondaggio"))
                    Sondaggio = new Sondaggio(sessionejson.Child("sondaggio"));

                // Absent terminals become an empty list, so HasSubscription and GetSubscriptionKey
                // find no match instead of meeting null.
                if (sessionejson.ChildExist("terminali_connessi"))
                    TerminaliConnessi = TerminaleConnesso.SetTerminaliFromJSON(sessionejson.Child("terminali_connessi"));
                else
                    TerminaliConnessi = new List<TerminaleConnesso>();

                if (sessionejson.ChildExist("meeting")) {
                    Room = new AulaRoom(sessionejson.Child("meeting"), SessionId);
                }
                else {
                    Room = new AulaRoom();
                }
            }
        }
        public void BuildSession(ParserJson sessionejson)
        {
            SetSessioneFromJSON(sessionejson);
        }

		public bool HasSubscription(long candidateId)
		{
			if (TerminaliConnessi == null) {
				return false;
			}
			// A candidate counts as subscribed only when one of its terminals has Connesso exactly
			// 1; terminals with 0 are ignored.
			return TerminaliConnessi.Where(terminal => terminal.IdCandidato == candidateId && terminal.Connesso == 1).FirstOrDefault() != null;
		}

		public String GetSubscriptionKey(long candidateId)
		{
			if (TerminaliConnessi == null) {
				return String.Empty;
			}
			// Unlike HasSubscription, this takes the key of the candidate's first terminal
			// whatever its Connesso value.
			var firstTerminalForCandidateId = TerminaliConnessi.Where(terminal => terminal.IdCandidato == candidateId).FirstOrDefault();
			return firstTerminalForCandidateId != null ? firstTerminalForCandidateId.Key : String.Empty;
		}

        // La sessione dura massimo due ore.
        public bool Valid()
        {
            // Both instants become seconds counted from DateTime's zero point, and DataCreazione
            // is compared as it stands against UTC now. For example, a session created 7200
            // seconds earlier is still valid, while one created 7201 seconds earlier is not.
            TimeSpan now = new TimeSpan(DateTime.UtcNow.Ticks);
            TimeSpan creationDate = new TimeSpan(DataCreazione.Ticks);
            return (now.TotalSeconds - creationDate.TotalSeconds) <= IntervalInSeconds;
        }
    }
}
