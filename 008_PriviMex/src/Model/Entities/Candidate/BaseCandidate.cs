using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using PriviMex.Data;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Notifications;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Services.Interface;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;

namespace PriviMex.Model.Entities.Candidate
{
    /// <summary>
    /// What full-access and demo learners share: the account, the active and other codes, the
    /// school and media, the server calls through the mobile manager and their storage in SQLite
    /// and in the settings (CandidateId, CodeId).
    /// </summary>
    public abstract class BaseCandidate : ICandidate
    {
        protected readonly IMobileMgrService _mobileMgrService;
        private readonly CandidatoRepository _candidatoRepository;
        private readonly CodiceRepository _codiceRepository;
        private readonly ListatoRepository _listatoRepository;
        private readonly LinguaRepository _linguaRepository;
        private readonly AutoscuolaRepository _autoscuolaRepository;
        private readonly FacSimileBadgeRepository _facSimileBadgeRepository;
        private readonly TopicBadgeRepository _topicBadgeRepository;
        private readonly DrivingSchoolService _drivingSchoolService;
        private readonly ILocalSettingsService _settingsService;

        private int _id;
        protected string _username;
        private string _password;
        private string _mail;
        private int _drivingSchoolId;

        public Autoscuola Autoscuola { get; set; }
        public Codice CodiceAttivo { get; set; }
        public Listato Listato { get; set; }
        public List<Codice> AltriCodici { get; set; } = new List<Codice>();
        public UpdMedia Media { get; set; }
        public string IdMultisede { get; set; }

        protected BaseCandidate(SDatabase db, IMobileMgrService mobileMgrService)
        {
            _mobileMgrService = mobileMgrService;
            _candidatoRepository = new CandidatoRepository(db);
            _codiceRepository = new CodiceRepository(db);
            _listatoRepository = new ListatoRepository(db);
            _linguaRepository = new LinguaRepository(db);
            _autoscuolaRepository = new AutoscuolaRepository(db);
            _facSimileBadgeRepository = new FacSimileBadgeRepository(db);
            _topicBadgeRepository = new TopicBadgeRepository(db);
            _drivingSchoolService = new DrivingSchoolService(db, mobileMgrService);
            _settingsService = new LocalSettingsService();
        }

        public abstract bool HasDravofenBooks();
        public abstract bool HasBadge();

        /// <summary>
        /// Demo learners ask the server for the demo media only.
        /// </summary>
        protected abstract bool IsDemoMode();

        /// <summary>
        /// Takes up a stored learner and code, then logs in with them so the server can refuse
        /// or refresh them; a refused login throws with the server's text. A demo learner has no
        /// account to log in with and resumes as the wizard started it.
        /// </summary>
        public async Task Start(Candidato candidate, Codice code, NotificationSettings notificationSettings)
        {
            _id = candidate.IdCandidato;
            _username = candidate.Username;
            _password = candidate.Password;
            _mail = candidate.Mail;
            _drivingSchoolId = candidate.IdAutoscuola;
            Autoscuola = await _autoscuolaRepository.GetAsync(_drivingSchoolId);

            CodiceAttivo = code;
            await AlignListing(CodiceAttivo);
            Listato = CodiceAttivo.Listato;
            if (IsDemoMode())
            {
                return;
            }

            var result = await Login(CodiceAttivo, notificationSettings);
            if (!result.Success())
            {
                throw new Exception(result.ErrorText);
            }
            // The server's codes replace the stored ones; storing them keeps the badge counts of this device.
            await StoreCodes();
        }

        public void Reset()
        {
            _id = 0;
            _username = null;
            _password = null;
            _mail = null;
            _drivingSchoolId = 0;
            Autoscuola = null;
            CodiceAttivo = null;
            Listato = null;
            AltriCodici = new List<Codice>();
            Media = null;
            IdMultisede = null;
        }

        /// <summary>
        /// On success the server's codes replace the stored ones: the active code keeps its place
        /// and the others become AltriCodici.
        /// </summary>
        public async Task<MessageResult> Login(Codice activeCode, NotificationSettings notificationSettings)
        {
            await AlignListing(activeCode);
            var result = await _mobileMgrService.Login3(GetCredentials(), activeCode, notificationSettings, GetDeviceInfo());
            if (!result.Success())
            {
                return result;
            }

            _drivingSchoolId = result.IdAutoscuola;
            IdMultisede = result.IdMultisede;
            var codes = result.Codes ?? new List<Codice>();
            CodiceAttivo = codes.FirstOrDefault(code => code.IdCodice == activeCode.IdCodice) ?? activeCode;
            if (result.Listato != null && result.Listato.Id == CodiceAttivo.IdListato)
            {
                CodiceAttivo.Listato = result.Listato;
            }
            await AlignListing(CodiceAttivo);
            Listato = CodiceAttivo.Listato;
            AltriCodici = codes.Where(code => code != CodiceAttivo).ToList();
            return result;
        }

        /// <summary>
        /// The first login on this device: the account and its codes come from the server, the
        /// first code becomes the active one.
        /// </summary>
        public async Task<FirstLoginMessageResult> FirstLogin(Credentials credentials)
        {
            var result = await _mobileMgrService.Login2(credentials, GetDeviceInfo());
            if (!result.Success())
            {
                return result;
            }

            _id = result.IdCandidato;
            _username = credentials.Username;
            _password = credentials.Password;
            _mail = result.Mail;
            _drivingSchoolId = result.IdAutoscuola;
            IdMultisede = result.IdMultisede;
            Listato = result.Listato;

            var codes = result.Codes ?? new List<Codice>();
            CodiceAttivo = codes.FirstOrDefault();
            AltriCodici = codes.Skip(1).ToList();
            if (CodiceAttivo != null)
            {
                if (result.Listato != null && CodiceAttivo.Listato?.Kid == result.Listato.Kid)
                {
                    CodiceAttivo.IdListato = result.Listato.Id;
                }
                await AlignListing(CodiceAttivo);
                Listato = CodiceAttivo.Listato ?? Listato;
            }
            return result;
        }

        /// <summary>
        /// The code is checked locally first (RegistrationCodeException), then by the server.
        /// </summary>
        public async Task<RegisterCodeMessageResult> RegisterCode(string registrationCode)
        {
            Codice.ValidateCode(registrationCode);
            return await _mobileMgrService.RegisterCode(_id, registrationCode);
        }

        public CreateAccountMessageResult CreateAccount(Credentials credentials, NotificationSettings notificationSettings, Listato listing = null)
        {
            var result = _mobileMgrService.CreateAccount(credentials, notificationSettings, GetDeviceInfo());
            if (result.Success())
            {
                _id = result.IdCandidato;
                _username = credentials.Username;
                _password = credentials.Password;
                _mail = credentials.Mail;
                _drivingSchoolId = result.IdAutoscuola;
                Listato = listing;
            }
            return result;
        }

        public async Task UpdateLanguage(int languageId)
        {
            CodiceAttivo.IdLinguaAttiva = languageId;
            await _codiceRepository.InsertAsync(CodiceAttivo);
        }

        public bool HasSchool()
        {
            return _drivingSchoolId > 0;
        }

        /// <summary>
        /// Without a code the learner keeps only the school's quizzes: the active code is an empty
        /// one (id 0) on the learner's listing.
        /// </summary>
        public async Task StartWithoutCode()
        {
            CodiceAttivo = new Codice
            {
                IdCodice = 0,
                IdCandidato = _id,
                IdListato = Listato?.Id ?? 0,
                Listato = Listato,
                SchedeMask = string.Empty
            };
            await AlignListing(CodiceAttivo);
        }

        /// <summary>
        /// Refreshes the school (skin, chat) and the media the learner may watch.
        /// </summary>
        public async Task LoadDrivingSchoolFeatures()
        {
            if (HasSchool())
            {
                await _drivingSchoolService.UpdateDrivingSchoolSkin(this);
                Autoscuola = await _drivingSchoolService.GetDrivingSchool(_drivingSchoolId);
            }

            var media = _mobileMgrService.UpdMedia(_id, CodiceAttivo?.IdCodice ?? 0, IsDemoMode());
            Media = media.Success() && !string.IsNullOrEmpty(media.Json) ? UpdMedia.ToObject(media.Json) : null;
        }

        public bool ChatEnabled()
        {
            return Autoscuola != null && Autoscuola.ChatEnabled();
        }

        /// <summary>
        /// The course tabs get their own colours on the high-school listings (SUP, REVSUP).
        /// </summary>
        public bool HasTabsColors()
        {
            var kid = Listato?.Kid ?? -1;
            return kid == (int)EKid.SUP || kid == (int)EKid.REVSUP;
        }

        public string GetUsername() => _username;
        public string GetPassword() => _password;
        public int GetId() => _id;
        public int GetDrivingSchoolId() => _drivingSchoolId;

        public bool HasOtherCodes()
        {
            return AltriCodici != null && AltriCodici.Count > 0;
        }

        public bool HasMedia()
        {
            return Media?.Data != null && Media.Data.Length > 0;
        }

        public async Task StoreCandidate()
        {
            await _candidatoRepository.InsertAsync(new Candidato
            {
                IdCandidato = _id,
                Username = _username,
                Password = _password,
                Mail = _mail,
                IdAutoscuola = _drivingSchoolId
            });
            _settingsService.SetInt(LocalSettingsService.CandidateId, _id);
        }

        public async Task StoreCodes()
        {
            if (CodiceAttivo != null)
            {
                await _codiceRepository.InsertAsync(CodiceAttivo);
                _settingsService.SetInt(LocalSettingsService.CodeId, CodiceAttivo.IdCodice);
            }
            foreach (var code in AltriCodici ?? new List<Codice>())
            {
                await _codiceRepository.InsertAsync(code);
            }
            await InitBadges();
        }

        /// <summary>
        /// The learner's first code becomes the active one; a further code joins AltriCodici.
        /// </summary>
        public async Task StoreNewCode(RegisterCodeMessageResult messageResult, bool firstCode)
        {
            var code = messageResult.Code;
            code.IdCandidato = _id;
            await AlignListing(code);

            if (firstCode || CodiceAttivo == null || CodiceAttivo.IdCodice == 0)
            {
                CodiceAttivo = code;
                Listato = code.Listato;
                _drivingSchoolId = messageResult.IdAutoscuola;
                IdMultisede = messageResult.IdMultisede;
                await StoreCandidate();
            }
            else
            {
                AltriCodici.Add(code);
            }
            await StoreCodes();
        }

        /// <summary>
        /// Makes the code's Listato the listing its IdListato names, so the screens that read
        /// IdListato and the services that read Listato.Id agree.
        /// </summary>
        private async Task AlignListing(Codice code)
        {
            if (code.Listato == null || code.Listato.Id != code.IdListato)
            {
                code.Listato = await _listatoRepository.GetAsync(code.IdListato, _linguaRepository) ?? code.Listato;
            }
        }

        private async Task InitBadges()
        {
            if (HasBadge())
            {
                await _facSimileBadgeRepository.InsertFirstAsync(CodiceAttivo.IdCodice);
                await _topicBadgeRepository.InsertFirstAsync(CodiceAttivo.IdCodice);
            }
        }

        private Credentials GetCredentials()
        {
            return new Credentials { Username = _username, Password = _password, Mail = _mail };
        }

        private static string GetDeviceInfo()
        {
            return CrossDeviceInfo.Current.Model + "::" + CrossDeviceInfo.Current.Version;
        }
    }
}
