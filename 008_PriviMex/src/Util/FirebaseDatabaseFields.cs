/*
 * Collects the node names and field keys used to build paths into the Firebase Realtime Database
 * and to read fields from it, grouped by the feature sections in the comments. Only the string
 * values reach the database. A constant can be renamed freely, but editing its value changes which
 * node is read or written. The class holds nothing but constants.
 */
namespace PriviMex.Util {
	public class FirebaseDatabaseFields
    {
		/// <summary>
		/// Several constants below have names that differ from their stored keys. For example,
		/// IdAutoscuola stores "id_school", StartSession stores "inizio_lezione" and MeetingId
		/// stores "id_meeting". When matching database data, search by value.
		/// </summary>
		public const string AulaInterattiva = "aula_interattiva";

		public const string SessioniAula = "sessioni_aula";
        public const string DataCreazione = "data_creazione";
        public const string IdRisorsa = "id_risorsa";
        public const string Kid = "kid";
        public const string StatoSessione = "stato_sessione";
        public const string TerminaliConnessi = "terminali_connessi";

        // CandidatoInfo
        // Dati del candidato nella sessione di aula interattiva.
        public const string IdCandidato = "id_candidato";
        public const string Connesso = "connesso";
        public const string Video = "video";
        public const string AudioMuto = "audio_muto";
        public const string PosizioneFrame = "posizione_frame";

        // DomandaInterattiva
        public const string Tipo = "tipo";
        public const string Sondaggio = "sondaggio";
        public const string Risposte = "risposte";
        public const string PlayerPronti = "player_pronti";

        // MEETING ////////////////////////////////////////////////////////////////////////////////
        public const string Meeting = "meeting";
		public const string MeetingId = "id_meeting";
		public const string IdAutoscuola = "id_school";
		public const string ListaCandidati = "lista_candidati";
		public const string StartSession = "inizio_lezione";
		public const string DescrizioneMeeting = "descrizione_meeting";
		public const string IsRunning = "is_running";
		public const string PostiAula = "posti_aula";
		public const string PostiLiberi = "posti_liberi";
		public const string StatoMeeting = "stato_meeting";
		public const string Sede = "sede";
		public const string Formatore = "formatore";
		public const string LezioneInPresenza = "lezione_in_presenza";

        // AGENDA_GUIDE ///////////////////////////////////////////////////////////////////////////
        public const string AgendaGuide = "agenda_guide";

		public const string Autoscuole = "autoscuole";
		public const string Candidati = "candidati";
		public const string Guide = "guide";
		public const string IdAgenda = "id_agenda";
		public const string Durata = "durata";
		public const string NonFatta = "non_fatta";
		public const string Note = "note";
		/// <summary>
		/// These use short stored forms: IdIstruttore is "id_istr" and IdVeicolo is "id_vei",
		/// unlike the spelled-out Id keys around them.
		/// </summary>
		public const string IdIstruttore = "id_istr";
		public const string IdObbligatoria = "id_obbligatoria";
		public const string IdVeicolo = "id_vei";
		public const string Orario = "orario";

		public const string Istruttori = "istruttori";
		public const string Cognome = "cognome";
		public const string Nome = "nome";

		public const string Veicoli = "veicoli";
		/// <summary>
		/// Stored as "desc", while the meeting section uses "descrizione_meeting" for its
		/// description.
		/// </summary>
		public const string Descrizione = "desc";
		public const string Targa = "targa";

        // CLIENTE ////////////////////////////////////////////////////////////////////////////////
        public const string Messaggi = "messaggi";
		public const string LastOpen = "last_open";
		public const string Capabilities = "capabilities";
		public const string CondividiIstruttore = "condividi_istruttore";
		public const string CondividiNote = "condividi_note";
		public const string CondividiVeicoli = "condividi_veicoli";
		/// <summary>
		/// These have English constant names but Italian stored keys: PublicNote is "nota_pubblica"
		/// and Geolocation is "geolocalizzazione".
		/// </summary>
		public const string PublicNote = "nota_pubblica";
		public const string Geolocation = "geolocalizzazione";
		public const string Apps = "apps";
		public const string Customers = "customers";
		public const string Username = "username";
		public const string Timestamp = "timestamp";
		/// <summary>
		/// Latitude and Longitude are stored under "lat360k" and "lon360k".
		/// </summary>
		public const string Latitude = "lat360k";
		public const string Longitude = "lon360k";
		public const string RegId = "regid";

        public const string Info = "info";

        // CIMA ///////////////////////////////////////////////////////////////////////////////////
        public const string Contact = "contact";
		public const string Attempt = "attempt";
		/// <summary>
		/// A plain "id" key. Every other constant whose name starts with Id stores a longer string,
		/// such as "id_candidato" or "idweb".
		/// </summary>
		public const string Id = "id";
		public const string Reserved = "reserved";
		public const string Time = "time";
		public const string Refused = "refused";
		public const string Interested = "interested";
		/// <summary>
		/// Plural on the database side: Chat stores "chats".
		/// </summary>
		public const string Chat = "chats";
		public const string Text = "text";
		/// <summary>
		/// Message direction is keyed by short strings: "in" for CandidateMessages and "out" for
		/// CustomerMessages.
		/// </summary>
		public const string CandidateMessages = "in";
		public const string CustomerMessages = "out";

        // PRENOTAZIONE ///////////////////////////////////////////////////////////////////////////
        public const string Prenotazioni = "prenotazioni";
		public const string Prenotate = "prenotate";

        // APP_INFO ///////////////////////////////////////////////////////////////////////////////
        public const string Build = "build";
		public const string QuizAppServices = "<FIREBASE_PROJECT_ID>";
		public const string AppId = "app_id";

        // STATISTICA /////////////////////////////////////////////////////////////////////////////
        public const string Statistics = "statistiche";

		public const string DeviceList = "lista_dispositivi";

        // SIO_FIREBASE_AUTENTICAZIONE ////////////////////////////////////////////////////////////
        public const string Authentication = "authentication";
		/// <summary>
		/// Stored as "idweb", which is shorter than the constant's name.
		/// </summary>
		public const string Idwebcandidato = "idweb";
		public const string AuthenticationRequest = "authentication_request";
	}
}
