/*
 * Adapts a remote mobile-manager client to the app. Each public method calls one IMobileMgr
 * operation, then copies the returned error number and text, plus any payload, into a
 * MessageResult subclass. ChangeAddressWS picks the concrete IMobileMgr from an ETipoMobileMgr
 * value. The constructor runs it before anything else, because every method reads
 * _mobileMgrService. Login, code registration and code listing also resolve Listato entities
 * through ListatoRepository together with LinguaRepository, both built once from the same
 * database. Most methods fill payload fields only when ErrorNo is 0, and ErrorText only otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Data;
using PriviMex.GeoCoordinate;
using PriviMex.Model.Entities;
using PriviMex.Notifications;
using PriviMex.Repository;
using PriviMex.Services.Interface;
using PriviMex.Util;

namespace PriviMex.Services.MobileMgr
{
    public class MobileMgrService : IMobileMgrService
    {
        private ListatoRepository _listatoRepository;
        private readonly LinguaRepository _linguaRepository;
        /// <summary>
        /// Client chosen by ChangeAddressWS; every public method forwards through it.
        /// </summary>
        private IMobileMgr _mobileMgrService;
        /// <summary>
        /// Last ETipoMobileMgr applied, compared in ChangeAddressWS so the client is not rebuilt
        /// for the same value.
        /// </summary>
        private ETipoMobileMgr _indirizzoMobileMgr;

        public MobileMgrService(SDatabase db, ETipoMobileMgr indirizzoMobileMgr)
        {
            // Reset to None so ChangeAddressWS treats any other requested type as a change and
            // builds the client.
            _indirizzoMobileMgr = ETipoMobileMgr.None;
            ChangeAddressWS(indirizzoMobileMgr);
            _listatoRepository = new ListatoRepository(db);
            _linguaRepository = new LinguaRepository(db);
        }

        /// <summary>
        /// Replaces the client only when the type differs from the stored one. Locale, Milano and
        /// Check each get their own class, and any other value falls back to SMobileMgrCheck.
        /// </summary>
        internal void ChangeAddressWS(ETipoMobileMgr indirizzoMobileMgr)
        {
            if (indirizzoMobileMgr == _indirizzoMobileMgr)
                return;
            _indirizzoMobileMgr = indirizzoMobileMgr;

            switch (indirizzoMobileMgr)
            {
                case ETipoMobileMgr.Locale:
                    _mobileMgrService = new SMobileMgrLocale();
                    break;
                case ETipoMobileMgr.Milano:
                    _mobileMgrService = new SMobileMgrMilano();
                    break;
                case ETipoMobileMgr.Check:
                    _mobileMgrService = new SMobileMgrCheck();
                    break;
                default:
                    _mobileMgrService = new SMobileMgrCheck();
                    break;
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when the service reports an error. The single product
        /// code comes from ConvertForCercaScuoleProdotti(kid), and distance and limit are both sent
        /// as 0.
        /// </summary>
        public List<Autoscuola> SearchSchool(SGeoCoordinate coordinates, int kid)
        {
            var schools = new List<Autoscuola>();

            var prodotti = ConvertForCercaScuoleProdotti(kid);

            // The coordinates are converted by the GeoCoordinate helpers and then cast to int,
            // dropping any fractional part the helpers return.
            var searchSchoolRet = _mobileMgrService.CercaScuoleProdotti(prodotti, (int) coordinates.GetLatitudeForDravofenServices(),
                (int) coordinates.GetLongitudeForDravofenServices(), 0, 0);

            if (searchSchoolRet.ReturnValue.ErrorNo != 0)
                return schools;

            // Each result becomes an Autoscuola. The address joins street and locality with a
            // comma, e.g. "Via Roma 1, Milano", and Id and DistanzaM are cast to int. ChatMode is
            // fixed at 0 here, unlike GetDrivingSchool, which reads it from the response.
            schools.AddRange(
                searchSchoolRet.Elenco.Select(drivingSchool => new Autoscuola
                {
                    Distanza = (int) drivingSchool.DistanzaM,
                    EMail = drivingSchool.Email,
                    IdAutoscuola = (int) drivingSchool.Id,
                    Indirizzo = drivingSchool.Indirizzo + ", " + drivingSchool.Localita,
                    Latitudine = drivingSchool.Latitudine,
                    Longitudine = drivingSchool.Longitudine,
                    Nome = drivingSchool.Nome,
                    Prodotti = drivingSchool.Prodotti,
                    Provincia = drivingSchool.Pv,
                    Telefono = drivingSchool.Telefono,
                    Sito = drivingSchool.WWW,
                    ChatMode = 0,
                    LogoUrl = drivingSchool.SkinUrl
                }));

            return schools;
        }

        /// <summary>
        /// Maps a kid to a one-element product array for CercaScuoleProdotti. Several kids share a
        /// product, e.g. 1, 10 and 0 all give AM. A kid matched by no branch, such as 7, leaves the
        /// element at the int default 0.
        /// </summary>
        private int[] ConvertForCercaScuoleProdotti(int kid)
        {
            var products = new int[1];

            if (kid == 6 || kid == 11)
                products[0] = (int)EProduct.AB;
            else if (kid == 2)
                products[0] = (int)EProduct.ADR;
            else if (kid == 1 || kid == 10 || kid == 0)
                products[0] = (int)EProduct.AM;
            else if (kid == 3)
                products[0] = (int)EProduct.APC;
            else if (kid == 8 || kid == 13)
                products[0] = (int)EProduct.CQC;
            else if (kid == 5 || kid == 4)
                products[0] = (int)EProduct.NAU;
            else if (kid == 9 || kid == 12)
                products[0] = (int)EProduct.SUP;

            return products;
        }

        /// <summary>
        /// Error and ErrorText are both copied whatever the outcome.
        /// </summary>
        public MessageResult RescuePassword(RescuePassword rescuePassword)
        {
            var rescuePasswordRet = _mobileMgrService.Recupero(rescuePassword);

            return new MessageResult
            {
                Error  = (int) rescuePasswordRet.ErrorNo,
                ErrorText = rescuePasswordRet.ErrorText
            };
        }

        /// <summary>
        /// Success needs a positive candidate id and ErrorNo 0. Only then are the ids, the
        /// registered codes and the listing for DatiListato.ListId filled, with Mail left empty;
        /// otherwise only ErrorText is copied. Error mirrors ErrorNo on both paths, so a zero id
        /// with ErrorNo 0 yields Error 0 and no codes.
        /// </summary>
        public async Task<FirstLoginMessageResult> Login2(Credentials credentials, string deviceInfo, int codeId = 0)
        {
            var firstLoginResult = _mobileMgrService.Login2(credentials, deviceInfo, codeId);

            var returnMessage = new FirstLoginMessageResult();

            if (firstLoginResult.IDCandidato > 0 && firstLoginResult.ReturnValue.ErrorNo == 0)
            {
                returnMessage.IdCandidato = (int) firstLoginResult.IDCandidato;
                returnMessage.IdAutoscuola = (int) firstLoginResult.IDAutoscuola;
                returnMessage.IdMultisede = firstLoginResult.IDMulti;
                returnMessage.Mail = string.Empty;
                // No active code is passed, so every code gets IdLinguaAttiva 0 and its listing id
                // from the repository.
                returnMessage.Codes = await MakeRegisteredCodesList(firstLoginResult);
                returnMessage.Listato = await _listatoRepository.GetAsync((int) firstLoginResult.DatiListato.ListId, _linguaRepository);
            }
            else
                returnMessage.ErrorText = firstLoginResult.ReturnValue.ErrorText;

            returnMessage.Error = (int) firstLoginResult.ReturnValue.ErrorNo;

            return returnMessage;
        }

        /// <summary>
        /// Forwards the settings fields and device info; Error and ErrorText are copied
        /// unconditionally.
        /// </summary>
        public MessageResult SaveNotificationData(int candidateId, NotificationSettings ns, string deviceInfo)
        {
            var saveNotificationDataRet = _mobileMgrService.SaveNotificationData(candidateId, ns.AppVersion, ns.AppId, ns.RegistrationId, ns.Enabled, deviceInfo);

            return new MessageResult
            {
                ErrorText = saveNotificationDataRet.ErrorText,
                Error = (int) saveNotificationDataRet.ErrorNo,
            };
        }

        /// <summary>
        /// Uses the same success test as Login2. On success, changed notification settings are
        /// saved before the codes are built, and activeCode marks which code takes the server's
        /// listing data.
        /// </summary>
        public async Task<LoginMessageResult> Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo)
        {
            var loginResult = _mobileMgrService.Login3(credentials, activeCode, notificationSettings, deviceInfo);

            var returnMessage = new LoginMessageResult();

            if (loginResult.IDCandidato > 0 && loginResult.ReturnValue.ErrorNo == 0)
            {
                // Save runs only after a successful login, and only if Changed() reports an edit.
                if (notificationSettings.Changed())
                    notificationSettings.Save();

                returnMessage.IdAutoscuola = (int) loginResult.IDAutoscuola;
                returnMessage.IdMultisede = loginResult.IDMulti;
                returnMessage.Codes = await MakeRegisteredCodesList(loginResult, activeCode);
                returnMessage.Listato = await _listatoRepository.GetAsync((int) loginResult.DatiListato.ListId, _linguaRepository);
            }
            else
                returnMessage.ErrorText = loginResult.ReturnValue.ErrorText;

            returnMessage.Error = (int) loginResult.ReturnValue.ErrorNo;

            return returnMessage;
        }

        /// <summary>
        /// Builds one Codice per code the server returned, awaiting one listing lookup by Kid per
        /// code, in order. For the code whose IdCodice matches activeCode, the listing's
        /// ListPlugin, ListType and VerData are overwritten from the login's DatiListato, its
        /// IdListato becomes DatiListato.ListId, and it keeps the active language. Other codes get
        /// language 0 and the repository listing's Id. With a null activeCode no code matches.
        /// </summary>
        private async Task<List<Codice>> MakeRegisteredCodesList(SLogin2Ret login2Ret, Codice activeCode = null)
        {
            var codesList = new List<Codice>();

            foreach (var wsCode in login2Ret.CodiciCandidato)
            {
                var  listing = await _listatoRepository.GetFromKidAsync((int)wsCode.Kid, _linguaRepository);
                if (activeCode != null && activeCode.IdCodice == wsCode.IDCodice)
                {
                    listing.ListPlugin = (int)login2Ret.DatiListato.ListPlugin;
                    listing.ListType = (int)login2Ret.DatiListato.ListType;
                    listing.VerData = (int)login2Ret.DatiListato.VerData;
                }

                // SchedeMask is passed on as Base64, or as an empty string when absent; Icon is
                // looked up from the listing's Kid.
                var code = new Codice
                {
                    IdCandidato = (int) login2Ret.IDCandidato,
                    NomeCd = wsCode.Name,
                    StringaCodice = wsCode.Codice,
                    IdCodice = (int) wsCode.IDCodice,
                    IdLinguaAttiva = activeCode != null && wsCode.IDCodice == activeCode.IdCodice ? activeCode.IdLinguaAttiva : 0,
                    Ripete = (int) wsCode.Ripete,
                    MaxLibere = (int) wsCode.MaxLibere,
                    SchedeMask = (wsCode.SchedeMask != null ? Convert.ToBase64String(wsCode.SchedeMask) : string.Empty),
                    IdListato = activeCode != null && (int) wsCode.IDCodice == activeCode.IdCodice ? (int) login2Ret.DatiListato.ListId : listing.Id,
                    Listato = listing,
                    Icon = Codice.GetIconByKid(listing.Kid).File
                };
                codesList.Add(code);
            }
            return codesList;
        }

        /// <summary>
        /// Suggest is normalised so that null becomes an empty string; ErrorText is copied only
        /// when ErrorNo is not 0.
        /// </summary>
        public CreateAccountMessageResult CheckLogin(Credentials credentials)
        {
            var checkLoginRet = _mobileMgrService.CheckLogin(credentials.Username);
            var returnMessage = new CreateAccountMessageResult
            {
                Suggest = string.IsNullOrEmpty(checkLoginRet.Suggest) ? string.Empty : checkLoginRet.Suggest,
                Error = (int)checkLoginRet.ReturnValue.ErrorNo
            };

            if (checkLoginRet.ReturnValue.ErrorNo != 0)
                returnMessage.ErrorText = checkLoginRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// On success the notification settings are saved if changed, and IdAutoscuola is 0.
        /// Suggest, IdCandidato and Error are then copied in every case, so IdCandidato mirrors the
        /// service value even on failure.
        /// </summary>
        public CreateAccountMessageResult CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo)
        {
            var createAccountRet = _mobileMgrService.CreateAccount(credentials, notificationSettings, deviceInfo);

            var returnMessage = new CreateAccountMessageResult();

            if (createAccountRet.IDCandidato > 0 && createAccountRet.ReturnValue.ErrorNo == 0)
            {
                returnMessage.IdCandidato = (int) createAccountRet.IDCandidato;
                returnMessage.IdAutoscuola = 0;

                if (notificationSettings.Changed())
                    notificationSettings.Save();
            }
            else
                returnMessage.ErrorText = createAccountRet.ReturnValue.ErrorText;

            returnMessage.Suggest = createAccountRet.Suggest;
            returnMessage.IdCandidato = (int) createAccountRet.IDCandidato;
            returnMessage.Error = (int)createAccountRet.ReturnValue.ErrorNo;

            return returnMessage;
        }

        /// <summary>
        /// On ErrorNo 0 this builds the new Codice from the returned code and loads its listing by
        /// DatiListato.ListId. The school id arrives as uint and is cast to int.
        /// </summary>
        public async Task<RegisterCodeMessageResult> RegisterCode(int userId, string codeStringToRegister)
        {
            var registraCodiceRet = _mobileMgrService.RegisterCode(userId, codeStringToRegister);

            var returnMessage = new RegisterCodeMessageResult();

            uint schoolId = registraCodiceRet.IDAutoscuola;

            if (registraCodiceRet.ReturnValue.ErrorNo == 0)
            {
                var code = new Codice
                {
                    IdCandidato = userId,
                    NomeCd = registraCodiceRet.Codice.Name,
                    StringaCodice = registraCodiceRet.Codice.Codice,
                    IdCodice = (int) registraCodiceRet.Codice.IDCodice,
                    Ripete = (int) registraCodiceRet.Codice.Ripete,
                    MaxLibere = (int) registraCodiceRet.Codice.MaxLibere,
                    SchedeMask = registraCodiceRet.Codice.SchedeMask != null ? Convert.ToBase64String(registraCodiceRet.Codice.SchedeMask) : string.Empty,
                    IdListato = (int) registraCodiceRet.DatiListato.ListId,
                    Listato = await _listatoRepository.GetAsync((int) registraCodiceRet.DatiListato.ListId, _linguaRepository)
                };

                returnMessage.Code = code;
                returnMessage.IdAutoscuola = (int) schoolId;
                returnMessage.ListingId = (int) registraCodiceRet.DatiListato.ListId;
                returnMessage.IdMultisede = registraCodiceRet.IDMulti;
            }
            else
                returnMessage.ErrorText = registraCodiceRet.ReturnValue.ErrorText;

            returnMessage.Error = (int) registraCodiceRet.ReturnValue.ErrorNo;

            return returnMessage;
        }

        /// <summary>
        /// Task.FromResult wraps a call that has already finished, so the remote request runs
        /// synchronously before the await, which then completes at once.
        /// </summary>
        public async Task<JsonMessageResult> GetRipassoErrori(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson)
        {
            var jSONDataRet = await Task.FromResult(_mobileMgrService.GetRipasso(candidateId, codeId, lessons, courseId, quizBufferJson));

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Same synchronous pattern as GetRipassoErrori: Json on success, ErrorText otherwise.
        /// </summary>
        public async Task<JsonMessageResult> GetInfoListati()
        {
            var jSONDataRet = await Task.FromResult(_mobileMgrService.GetInfoListati());

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Json holds the service's JSONData only when ErrorNo is 0; otherwise ErrorText is set.
        /// </summary>
        public JsonMessageResult UpdData2(int candidateId, int codeId, int languageId)
        {
            var jSONDataRet = _mobileMgrService.UpdData2(candidateId, codeId, languageId);

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Same Json-or-ErrorText mapping as UpdData2.
        /// </summary>
        public JsonMessageResult UpdSchede2(int candidateId, int codeId, int language, string appVersion)
        {
            var jSONDataRet = _mobileMgrService.UpdSchede2(candidateId,codeId,language,appVersion);

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// demoMode passes straight through to the client; the result mapping matches UpdData2.
        /// </summary>
        public JsonMessageResult UpdMedia(int candidateId, int activeCodeId, bool demoMode)
        {
            var jSONDataRet = _mobileMgrService.UpdMedia(candidateId, activeCodeId, demoMode);

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// On success ByteArray holds the raw audio bytes; on failure it stays null.
        /// </summary>
        public ByteArrayMessageResult GetAudio(int kid, int id, int type, int language)
        {
            var audioRet = _mobileMgrService.GetAudio(kid, id, type, language);

            var returnMessage = new ByteArrayMessageResult {Error = (int) audioRet.ReturnValue.ErrorNo};

            if (audioRet.ReturnValue.ErrorNo == 0)
                returnMessage.ByteArray = audioRet.Audio;
            else
                returnMessage.ErrorText = audioRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Maps to the client's GetManPage, passing every argument in the same order.
        /// </summary>
        public JsonMessageResult GetManual(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language)
        {
            var jSONDataRet = _mobileMgrService.GetManPage(idlw, idhw, sheetId, kid, questionNumber, language);

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// The client returns a bare SRetData here, so ErrorNo and ErrorText are read directly
        /// rather than through ReturnValue.
        /// </summary>
        public MessageResult SaveSheet(int candidateId, int codeId, string json)
        {
            var retData = _mobileMgrService.SaveSchede2(candidateId, codeId, json);

            var returnMessage = new MessageResult {Error = (int) retData.ErrorNo};

            if (retData.ErrorNo != 0)
                returnMessage.ErrorText = retData.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Arguments are forwarded to LoadScheda2 as idshw, then idslw, in that order.
        /// </summary>
        public JsonMessageResult LoadScheda(int candidateId, int codeId, int idshw, int idslw)
        {
            var jSONDataRet = _mobileMgrService.LoadScheda2(candidateId, codeId, idshw, idslw);

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Reads the school through GetSkin. IdAutoscuola is taken from the argument rather than
        /// the response, while ChatMode comes from the response.
        /// </summary>
        public DrivingSchoolMessageResult GetDrivingSchool(int candidateId, int drivingSchoolId)
        {
            var autoDataRet = _mobileMgrService.GetSkin(candidateId, drivingSchoolId);

            var returnMessage = new DrivingSchoolMessageResult {Error = (int) autoDataRet.ReturnValue.ErrorNo};

            if (autoDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.DrivingSchool = new Autoscuola
                {
                    IdAutoscuola = drivingSchoolId,
                    ChatMode = (int) autoDataRet.ChatMode,
                    EMail = autoDataRet.Email,
                    Latitudine = autoDataRet.Latitudine,
                    Longitudine = autoDataRet.Longitudine,
                    Nome = autoDataRet.Nome,
                    Sito = autoDataRet.WWW,
                    Telefono = autoDataRet.Telefono,
                    LogoUrl = autoDataRet.SkinUrl,
                    Distanza = (int) autoDataRet.DistanzaM,
                    Provincia = autoDataRet.Pv,
                    Indirizzo = autoDataRet.Indirizzo,
                };
            else
                returnMessage.ErrorText = autoDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// Calls GetStats2 for the candidate's active code.
        /// </summary>
        public JsonMessageResult GetStats(int candidateId, int activeCodeId)
        {
            var jSONDataRet = _mobileMgrService.GetStats2(candidateId, activeCodeId);

            var returnMessage = new JsonMessageResult {Error = (int) jSONDataRet.ReturnValue.ErrorNo};

            if (jSONDataRet.ReturnValue.ErrorNo == 0)
                returnMessage.Json = jSONDataRet.JSONData;
            else
                returnMessage.ErrorText = jSONDataRet.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// On success copies ErrTitle, ErrSpie, ErrTra and ErrTraOk into Titolo, Corpo, Traduzione
        /// and TraduzioneOk of a new ErroreQuiz.
        /// </summary>
        public ErrorQuizMessageResult GetErrTra(int errorId, int kid, int requestType, int language)
        {
            var errTra = _mobileMgrService.GetErrTra(errorId, kid, requestType, language);

            var returnMessage = new ErrorQuizMessageResult
            {
                Error =  (int)errTra.ReturnValue.ErrorNo
            };

            if (errTra.ReturnValue.ErrorNo == 0)
                returnMessage.ErroreQuiz = new ErroreQuiz
                {
                    Titolo = errTra.ErrTitle,
                    Corpo = errTra.ErrSpie,
                    Traduzione = errTra.ErrTra,
                    TraduzioneOk = errTra.ErrTraOk
                };
            else
                returnMessage.ErrorText = errTra.ReturnValue.ErrorText;

            return returnMessage;
        }

        /// <summary>
        /// The client's mode flag is always false from here, and languageId defaults to 0.
        /// </summary>
        public UrlMessageResult GetUrl(int resourceId, int listingId, int languageId = 0)
        {
            var urlRet = _mobileMgrService.GetUrl(resourceId,listingId,false,languageId);

            var returnMessage = new UrlMessageResult {Error = (int) urlRet.ReturnValue.ErrorNo};

            if (urlRet.ReturnValue.ErrorNo == 0)
                returnMessage.Url = urlRet.Url;
            else
                returnMessage.ErrorText = urlRet.ReturnValue.ErrorText;

            return returnMessage;
        }
    }

    /// <summary>
    /// Base result: Error holds the service's error number, with 0 meaning success as Success()
    /// checks.
    /// </summary>
    public class MessageResult
    {
        public string ErrorText { get; set; }
        public int Error { get; set; }

        public bool Success()
        {
            return Error == 0;
        }
    }

    public class UrlMessageResult : MessageResult
    {
        public string Url { get; set; }
    }

    public class ErrorQuizMessageResult : MessageResult
    {
        public ErroreQuiz ErroreQuiz { get; set; }
    }

    public class DrivingSchoolMessageResult : MessageResult
    {
        public Autoscuola DrivingSchool { get; set; }
    }

    public class ByteArrayMessageResult : MessageResult
    {
        public byte[] ByteArray { get; set; }

        /// <summary>
        /// Convert.ToBase64String throws ArgumentNullException when ByteArray is null, as it is
        /// after a failed GetAudio.
        /// </summary>
        public string ConvertToBase64String()
        {
            return Convert.ToBase64String(ByteArray);
        }
    }

    public class JsonMessageResult : MessageResult
    {
        public string Json { get; set; }
    }

    public class FirstLoginMessageResult : MessageResult
    {
        public List<Codice> Codes { get; set; }
        public Listato Listato { get; set; }
        public int IdCandidato { get; set; }
        public int IdAutoscuola { get; set; }
        public string IdMultisede { get; set; }
        public string Mail { get; set; }
    }

    public class LoginMessageResult : MessageResult
    {
        public List<Codice> Codes { get; set; }
        public int IdAutoscuola { get; set; }
        public Listato Listato { get; set; }
        public string IdMultisede { get; set; }
    }

    /// <summary>
    /// Shared by CheckLogin and CreateAccount; CheckLogin fills only Suggest and the error fields.
    /// </summary>
    public class CreateAccountMessageResult : MessageResult
    {
        public int IdCandidato { get; set; }
        public int IdAutoscuola { get; set; }
        public string Mail { get; set; }
        public string Suggest { get; set; }
    }

    /// <summary>
    /// On success ListingId holds the same value as Code.IdListato.
    /// </summary>
    public class RegisterCodeMessageResult : MessageResult
    {
        public int ListingId { get; set; }
        public Codice Code { get; set; }
        public int IdAutoscuola { get; set; }
        public string IdMultisede { get; set; }
    }
}
