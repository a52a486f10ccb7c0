/*
 * Gathers the app's fixed text as compile-time constants: Italian labels, titles, subtitles,
 * alerts and error messages; image file names for icons, logos and backgrounds; a few token-like
 * values; and query parameter prefixes. Because every member is const, its value is copied into
 * each call site at build time, so an edited value only takes effect in code rebuilt against it.
 * Several titles and icon names repeat literals written directly in the item source classes, and
 * the two must be kept in step by hand.
 */
using PriviMex.Services;

namespace PriviMex.Util
{
    public class Strings
    {
        public const string Accept = "Accetto";
        public const string Refuse = "Rifiuto";
        /// <summary>
        /// Both reminders end with a space so a time can be appended directly: GuidaOggi + "10:30"
        /// gives "Ti ricordiamo la guida di oggi alle 10:30". The closing period must be added by
        /// the caller, for example with Dot.
        /// </summary>
        public const string GuidaOggi = "Ti ricordiamo la guida di oggi alle ";
        public const string GuidaDomani = "Ti ricordiamo la guida di domani alle ";

        /// <summary>
        /// Separators for joining pieces of text; DotSpace differs from Dot by the trailing space,
        /// which matters when another sentence follows.
        /// </summary>
        public const string Dot = ".";
        public const string DotSpace = ". ";
        public const string Space = " ";

        /// <summary>
        /// Short dialog and button captions. Exit matches the name of the IdBook 99 demo home
        /// entry, and SearchSchool matches the IdBook 52 demo entry; both are written as literals
        /// there.
        /// </summary>
        public const string Exit = "Esci";
        public const string Yes = "Si";
        public const string No = "No";
        public const string Ok = "Ok";
        public const string SearchSchool = "Trova l'autoscuola";
        public const string NotNow = "Non ora";
        public const string Close = "Chiudi";
		public const string CloseScanner = "Chiudi scanner";
        public const string Vote = "Valuta";
        public const string Retry = "Riprova";
        public const string Cancel = "Annulla";
        public const string PayAttention = "Attenzione";
        public const string PleaseWait = "Attendi";
		public const string GotIt = "Ho capito!";
        public const string Update = "Aggiorna";
        public const string UpdateAvailable = "Nuova versione disponibile";
        public const string WhatsNewTitle = "Cosa c'è di nuovo";
        public const string Url = "url";
        /// <summary>
        /// AudioMuto, IsAula and CardboardEnabled each hold their own constant name as text, as Url
        /// does in lower case, rather than Italian display wording.
        /// </summary>
        public const string AudioMuto = "AudioMuto";
        public const string IsAula = "IsAula";
        public const string CardboardEnabled = "CardboardEnabled";
        public const string Loading = "Caricamento";
        public const string Waiting = "Attendere prego.";
        /// <summary>
        /// PlayerInterface likewise repeats its name; PlayerControllerId is a single lower-case
        /// token.
        /// </summary>
        public const string PlayerInterface = "PlayerInterface";
        public const string PlayerControllerId = "vrviewplayercontroller";

        /// <summary>
        /// Digits one to five as text, usable wherever a label needs a number rather than an int.
        /// </summary>
        public const string One = "1";
        public const string Two = "2";
        public const string Three = "3";
        public const string Four = "4";
        public const string Five = "5";

        public const string Next = "Avanti";
        public const string EnableLocation = "Abilita localizzazione";
        public const string Username = "Username";
        public const string Demo = "Demo";
        /// <summary>
        /// Image constants hold bare file names with no folder. The item source classes pass such
        /// names to MediaService.ResolveOSImagePath as literals, so a renamed image file must be
        /// changed both here and in those literals.
        /// </summary>
        public const string NoDrivingSchoolImagePath = "no_image.png";
        /// <summary>
        /// Four icons and four cell titles for the email, phone, address and web site contact
        /// entries.
        /// </summary>
        public const string EmailIconPath = "ic_gmail.png";
        public const string PhoneIconPath = "ic_phone.png";
        public const string MapsIconPath = "ic_google_maps.png";
        public const string WebIconPath = "ic_web.png";
        public const string EmailCellTitle = "Email";
        public const string PhoneCellTitle = "Telefono";
        public const string AddressCellTitle = "Indirizzo";
        public const string WebSiteCellTitle = "Sito internet";
        public const string DravofenFlowerImagePath = "fiore.png";
        public const string QuizAppTheBestLogoPath = "quizapp_the_best.png";
        public const string QuizAppLogoPath = "logo_quiz_app_blu.png";
        public const string QuizAppNoTextLogoPath = "logo_quiz_app_no_text.png"; // no text
        public const string DravofenLogoPath = "logo_dravofen_blu.png"; // logo DRAVOFEN
        public const string DravofenGreenCheckImagePath = "ic_check_green.png";
        /// <summary>
        /// Image names exist for levels 2 to 5 only, each following err_lvl_&lt;level&gt;.png; for
        /// example, err_lvl_3.png belongs to level 3.
        /// </summary>
        public const string ErrTraLevel2ImagePath = "err_lvl_2.png";
        public const string ErrTraLevel3ImagePath = "err_lvl_3.png";
        public const string ErrTraLevel4ImagePath = "err_lvl_4.png";
        public const string ErrTraLevel5ImagePath = "err_lvl_5.png";
        /// <summary>
        /// Recipient and subject for a support email.
        /// </summary>
        public const string HelpMailTo = "support@quizportal.example";
        public const string HelpMailSubject = "Richiesta di supporto da PriviMex";
        /// <summary>
        /// Store page links for the Android and iOS builds.
        /// </summary>
        public const string PlayStoreUrl = "https://play.google.com/store/apps/details?id=YOUR_PLAY_STORE_APP_ID";
        public const string AppStoreUrl = "https://itunes.apple.com/us/app/privimex/idYOUR_APP_STORE_ID";
        public const string DravofenPrivacyPolicyURL = "http://www.quizportal.example/privacy.html";
        /// <summary>
        /// Nine icon names, each following ic_&lt;code in lower case&gt;.png; for example,
        /// CqcIconPath gives ic_cqc.png.
        /// </summary>
        public const string AbIconPath = "ic_ab.png";
        public const string AmIconPath = "ic_am.png";
        public const string CqcIconPath = "ic_cqc.png";
        public const string NauIconPath = "ic_nau.png";
        public const string AdrIconPath = "ic_adr.png";
        public const string ApcIconPath = "ic_apc.png";
        public const string SupIconPath = "ic_sup.png";
        public const string KbIconPath = "ic_kb.png";
        public const string CroIconPath = "ic_cro.png";
        /// <summary>
        /// VideoMenuIconPath and VideoIconPath point to different files, ic_video_blu.png and
        /// ic_video.png; the home and aula lists use the latter.
        /// </summary>
        public const string VideoMenuIconPath = "ic_video_blu.png";
        public const string VrVideoMenuIconPath = "ic_video_vr.png";
        /// <summary>
        /// These quiz icon names match the literals used by SBooksListPageItemSource; for example,
        /// TopicsQuizIconPath equals the "ic_topics.png" of the "Quiz per argomento" entry.
        /// </summary>
        public const string SchoolQuizIconPath = "ic_school_quiz.png";
        public const string TopicsQuizIconPath = "ic_topics.png";
        public const string FacSimileQuizIconPath = "ic_fac_simile.png";
        public const string DifficultQuizIconPath = "ic_difficult.png";
        public const string QuizIconPath = "ic_quiz.png";
        public const string QuizRevisionIconPath = "ic_revision.png";
        public const string StatsIconPath = "ic_stats.png";
        public const string VideoIconPath = "ic_video.png";
        /// <summary>
        /// Two sign-out icons; the exit entry of the demo home list uses the big one.
        /// </summary>
        public const string SignOutIconPath = "ic_sign_out.png";
        public const string SignOutBigIconPath = "ic_sign_out_big.png";
        public const string SearchSchoolIconPath = "ic_map_marker.png";
        public const string DemoContactIconPath = "ic_chat.png";
        public const string SchoolIconPath = "ic_school.png";
        public const string AulaInterattivaIconPath = "ic_aula_interattiva.png";
        public const string AgendaIconPath = "ic_agenda.png";
        public const string UnlockIconPath = "ic_unlock.png";
        public const string EditImageIconPath = "ic_edit_image.png";
        public const string ManageIconPath = "ic_manage.png";
        public const string DownloadFolderIconPath = "ic_download_folder.png";
        public const string UploadIConPath = "ic_upload.png";
        public const string BadgeIconPath = "ic_badge.png";
        public const string PhotoLibraryIconPath = "ic_photo_library.png";
        public const string CameraIconPath = "ic_camera.png";
        public const string TrashIconPath = "ic_trash.png";
        public const string CancelIconPath = "ic_cancel.png";
        public const string HomeIconPath = "ic_home.png";
        public const string EarthIconPath = "ic_earth.png";
        public const string AccountIconPath = "ic_account.png";
        public const string SettingsIconPath = "ic_settings.png";
        public const string PlusIconPath = "ic_plus.png";
        public const string CloseSmallIconPath = "ic_close_small.png";
		public const string BarcodeScannerIconPath = "ic_barcode_scanner.png";
        public const string DoneIconPath = "ic_done_toolbar.png";
        /// <summary>
        /// These background images are .jpg, while every other image constant here is .png.
        /// </summary>
        public const string HeaderImagePath = "header.jpg";
        public const string BackgroundAccountImagePath = "background_account.jpg";
        public const string DownloadToolbarIconPath = "ic_download_toolbar.png";
        public const string MessageToolbarIconPath = "ic_message_toolbar.png";
        public const string BadgeToolbarIconPath = "ic_badge_toolbar.png";
        public const string AccountCircleIconPath = "ic_account_circle.png";
        public const string SimulatorIconPath = "ic_auth.png";

        // MainPage
        public const string UnlockTitle = "Registra codice";
        /// <summary>
        /// SearchSchoolTitle repeats the value of SearchSchool, and UnlockTitle repeats the
        /// "Registra codice" name of the IdBook 58 demo entry.
        /// </summary>
        public const string SearchSchoolTitle = "Trova l'autoscuola";
        public const string DemoContactTitle = "Contatti";
        public const string SearchSchoolSubTitle = "Ottieni il codice di attivazione";

        // BooksPage
        public const string SchoolQuizTitle = "Quiz dell'autoscuola";
        /// <summary>
        /// Book page titles; SchoolQuizTitle, QuizRevisionTitle and StatisticsTitle equal the Name
        /// literals of the IdBook -1, 44 and 51 entries in the book lists.
        /// </summary>
        public const string QuizRevisionTitle = "Ripasso errori";
        public const string SchoolQuizSubTitle = "I quiz personalizzati";
        public const string StatisticsTitle = "Statistiche";
        public const string StatisticsSubTitle = "Controlla il tuo andamento";

        // VideoPage
        public const string MultimediaTitle = "Videolezioni";

        // QuizPage
        public const string TopicsQuizTitle = "Quiz per argomento";
        /// <summary>
        /// Together with TopicsQuizTitle, these match the Name literals of the IdBook 0, 1 and 2
        /// entries.
        /// </summary>
        public const string FacSimileQuizTitle = "Quiz fac-simili";
        public const string DifficultQuizTitle = "Quiz difficili";

        // QuizPage
        public const string EasedFacSimileQuizTitle = "Quiz fac-simili facilitati";
        /// <summary>
        /// Variants of the fac-simile quiz (eased, normal and timed), followed by titles for
        /// selected quizzes, error viewing, error practice and new quizzes.
        /// </summary>
        public const string NormalFacSimileQuizTitle = "Quiz fac-simili normali";
        public const string TimedFacSimileQuizTitle = "Quiz fac-simili a tempo";
        public const string SelectedQuizTitle = "Quiz selezionati";
        public const string ErrorVisionTitle = "Visione degli errori";
        public const string ErrorExerciseTitle = "Esercitazione sugli errori";
        public const string NewQuizTitle = "Quiz nuovi";
        // MainPage
        public const string QuizTitle = "Quiz";
        /// <summary>
        /// Home page tile titles; together with QuizTitle they equal the Name literals of IdBook
        /// 54, 55, 56 and 52 in the full home list.
        /// </summary>
        public const string AulaInterattivaTitle = "Aula";
        public const string AgendaTitle = "Agenda";
        public const string SchoolTitle = "Autoscuola";

        // AccountPage
        public const string Account = "Account";
        public const string EditAccount = "La tua immagine";
        /// <summary>
        /// Each account cell has a title and a detail line, covering codes, custom sheet download,
        /// result sync and achievements.
        /// </summary>
        public const string SheetSectionTitle = "Schede";
        public const string CodesCellTitle = "Codici";
        public const string CodesCellDetail = "Gestisci i tuoi codici DRAVOFEN QuizApp";
        public const string DownloadCustomSheetCellTitle = "Scarica quiz personalizzati";
        public const string DownloadCustomSheetCellDetail = "Che la tua autoscuola ha creato per te";
        public const string SyncCellTitle = "Sincronizza risultati";
        public const string SyncCellDetail = "Invia i quiz svolti alla tua autoscuola";
        public const string BadgeCellTitle = "I tuoi successi";
        public const string BadgeCellDetail = "Guarda e condividi i tuoi successi";

        // BadgePage
        public const string BadgeFacSimileInfo = "Puoi conquistare una medaglia se vieni promosso in cinque schede fac-simile consecutive!";
        /// <summary>
        /// Badge hints: fac-simile medals need five consecutive passed sheets, and belts come from
        /// completing topic quizzes.
        /// </summary>
        public const string BadgeTopicsInfo = "Per conquistare le cinture completa la preparazione svolgendo i quiz per argomento!";

        /// <summary>
        /// Same text as ServiceNotAvailableShouldRetryText.
        /// </summary>
        public const string MessagingOpenError =
            "La connessione al servizio non è disponibile. Verifica la connessione alla rete e riprova.";
        
        // Messages
		public const string GuidaPratica = "Guida pratica";
        public const string SimulatoreTitle = "Simulatore";
        public const string DravofenQrTitle = "DRAVOFEN QR";
        /// <summary>
        /// Progress text for sheet correction, ending in three dots like DownloadQuizMessageText
        /// and the other in-progress messages.
        /// </summary>
        public const string SheetCorrectionAlertText = "Correzione scheda in corso...";
        /// <summary>
        /// Two translation messages: one for when the chosen language is already Italian, and one
        /// for quizzes offered only in Italian.
        /// </summary>
        public const string TraductionNotAvailableErrorText =
            "La traduzione non è disponibile, perché la lingua scelta è l'italiano. Cambia lingua nella pagina principale dell'app.";
        public const string TraductionNotAvailableOnlyITErrorText =
            "Questi quiz sono disponibili solo in italiano.";
        /// <summary>
        /// Manual messages: one limits the manual to topic quizzes, and the other says it is
        /// unavailable.
        /// </summary>
        public const string ManualNotAvailableInFacSimileErrorText =
            "Il manuale è disponibile solo nei quiz per argomento.";
        public const string ManualNotAvailableErrorText =
            "Il manuale non è disponibile.";
        public const string AudioNotAvailableErrorText =
            "Audio non disponibile";
        /// <summary>
        /// Exit prompts split by progress: with no answers the sheet is not corrected, while with
        /// some answers it is corrected anyway.
        /// </summary>
        public const string ExitNotStartedAlertText =
            "La scheda non sarà corretta perché non hai dato risposte. Vuoi uscire?";
        public const string ExitNotFinishedAlertText =
            "Vuoi uscire? La scheda sarà corretta lo stesso.";
        public const string DownloadErrorTextError =
            "Non è stato possibile scaricare la descrizione dell'errore.";
        public const string BadgeLoadingTextError =
            "Non sono riuscito a caricare i badge.";
        public const string VRNotSupportedErrorText =
            "Per vedere questo tipo di video il dispositivo deve avere accelerometro e giroscopio.";
        public const string FunctionNotAvailableErrorText =
            "Funzione non disponibile per questo corso";
        public const string EmbarassingErrorText =
            "Oooops, questo è imbarazzante";
        public const string DownloadQuizErrorText =
            "Errore nell'inizializzazione dei quiz";
        public const string OpenMailErrorText = "Impossibile aprire la mail";
        public const string OpenCallErrorText = "Impossibile avviare la chiamata";
        public const string OpenMapsErrorText = "Impossibile aprire la mappa";
        public const string OpenSiteErrorText = "Impossibile aprire il sito dell'autoscuola";
        public const string BadMailFormatErrorTest =
            "L'indirizzo mail non è nel formato corretto. Impossibile avviare l'applicazione di posta.";
        public const string SignUpErrorText =
            "Errore nella registrazione";
        /// <summary>
        /// Messages for a rejected activation code (too short, not valid, too long); the length
        /// limits themselves are not defined in this class.
        /// </summary>
        public const string CodeTooShortErrorText = "Il codice inserito è troppo corto";
        public const string InvalidCodeErrorText = "Inserisci un codice valido";
        public const string CodeTooLongErrorText = "Il codice inserito è troppo lungo";
        public const string CheckLoginErrorText = "Errore nella verifica dell'username";
        /// <summary>
        /// Same text as the Message set on the "Ripasso errori" entries of both book lists.
        /// </summary>
        public const string RevisionMessageText = "Ripassa gli errori che hai commesso";
        public const string SheetNotFoundErrorText = "Scheda non trovata";
        /// <summary>
        /// The demo-mode messages share one closing sentence about getting an activation code at a
        /// driving school; BookNotAvailableInDemoModeErrorText and
        /// QuizNotAvailableInDemoModeErrorText are identical.
        /// </summary>
        public const string StatsNotAvailableInDemoModeErrorText =
            "Le statistiche non sono disponibili nella modalità demo. Per ottenere la versione completa dell'app, vai in una autoscuola DRAVOFEN e riceverai un codice di attivazione!";
        public const string QuizRevisionNotAvailableInDemoModeErrorText =
            "Il ripasso errori non è disponibile nella modalità demo. Per ottenere la versione completa dell'app, vai in una autoscuola DRAVOFEN e riceverai un codice di attivazione!";
        public const string BookNotAvailableInDemoModeErrorText =
            "Questi quiz non sono disponibili nella modalità demo. Per ottenere la versione completa dell'app, vai in una autoscuola DRAVOFEN e riceverai un codice di attivazione!";
        public const string QuizNotAvailableInDemoModeErrorText =
            "Questi quiz non sono disponibili nella modalità demo. Per ottenere la versione completa dell'app, vai in una autoscuola DRAVOFEN e riceverai un codice di attivazione!";
        public const string VideoNotAvailableInDemoModeErrorText =
            "Questo video non è disponibile nella modalità demo. Per ottenere la versione completa dell'app, vai in una autoscuola DRAVOFEN e riceverai un codice di attivazione!";
        /// <summary>
        /// Agenda text for candidates without a school link.
        /// </summary>
        public const string AgendaNotAvailableWithoutSchoolErrorText =
            "L'agenda guide non è disponibile senza il collegamento con l'autoscuola.";
        public const string DownloadStatsAlertText = "Download statistiche in corso...";
        public const string DownloadStatsErrorText =
            "Errore nel download delle statistiche";

        public const string UpdateAvailableAlertText =
            "Nuovo aggiornamento disponibile";
        public const string UpdateAlertText = "Aggiornamento in corso...";

        public const string OpenMessagingAlertText = "Collegamento con la tua Autoscuola...";
        public const string LessRecentButtonText = "Meno recenti";

        /// <summary>
        /// ServiceNotAvailableText is the short form; the retry variant adds advice to check the
        /// network.
        /// </summary>
        public const string ServiceNotAvailableText = "Connessione al servizio non disponibile.";
        public const string ServiceNotAvailableShouldRetryText =
            "La connessione al servizio non è disponibile. Verifica la connessione alla rete e riprova.";
        /// <summary>
        /// The first message states the missing school link; the continuation explains that the
        /// school sets up the link and what access it unlocks.
        /// </summary>
        public const string NoSchoolLinkedErrorText = "Il tuo account non è collegato a nessuna autoscuola";
        public const string NoSchoolLinkedContinueErrorText =
            "Non preoccuparti se vedi questo messaggio, tu non devi fare niente: il collegamento fra il tuo account e quello dell'autoscuola deve essere stabilito dalla tua autoscuola, tramite il programma gestionale in sua dotazione. Così, avrai accesso anche alle videolezioni, all'agenda guide e ai quiz dell'autoscuola.";
        public const string DisabledFunctionMessageText =
            "Funzione disabilitata nella modalità Trovami e Provami";
        /// <summary>
        /// In-progress messages, each ending in three dots.
        /// </summary>
        public const string DownloadQuizMessageText = "Download quiz in corso...";
        public const string RegistrationCodeMessageText = "Registrazione codice in corso...";
        public const string SignUpMessageText = "Registrazione account in corso...";
        public const string CheckLoginMessageText = "Verifica username...";

        // Geolocation
        public const string GeolocationNotSupportedText =
            "La geolocalizzazione non è supportata da questo dispositivo.";
        /// <summary>
        /// Geolocation texts for an unsupported device, a missing permission, and a disabled
        /// service with an offer to open settings.
        /// </summary>
        public const string GiveAppAuthorizationText =
            "Per continuare è necessario dare all'app l'autorizzazione al servizio di posizionamento";
        public const string GeolocationDisabledText = "Geolocalizzazione disabilitata. Vuoi aprire le impostazioni?";

        // Footer
        public const string DevelopedByText = "Sviluppata da Quizware Studio";
        public const string LanvonorText = "www.quizportal.example";
        public const string CopyrightText = "Copyright 2019 Quizware Studio. All rights reserved.";

        // Facesimile setting
        public const string FirstReviewPopupShowed = "SHOWED";

        // Aula other page
        public const string KeyParam = "key=";
        /// <summary>
        /// These prefixes already end with "=", so a value is appended directly: MeetingIdParam +
        /// "42" gives "meeting-id=42". Joining several still needs a separator, which these
        /// constants do not include; KeyParam follows the same pattern.
        /// </summary>
        public const string MeetingIdParam = "meeting-id=";
        public const string UsernameParam = "username=";
        public const string UserIdParam = "user-id=";

        // DravofenQr
        public const string AulaRoomIconPath = "ic_dravofen_meet_tonda.png";
        public const string GuidaIconpath = "ic_guida_tonda.png";
        /// <summary>
        /// Same file name as the icon literal of the IdBook 60 home entry.
        /// </summary>
        public const string DravofenQrIconPath = "ic_dravofen_qr.png";

        /// <summary>
        /// Messages for a feature that needs a newer app version or the Google Play services.
        /// </summary>
        public const string UpdateRequiredMessage =
            "Aggiornare il Quiz App per poter utilizzare questa funzionalità.";
        public const string PlayServiceRequired =
            "La funzionalità richiede i Google Play Service per poter funzionare in modo corretto.";
    }
}
