/*
 * Declares the candidate contract. It holds shared state for the driving school, the active code,
 * the other codes, the listing, the media and IdMultisede. It also declares the steps that start a
 * session, log in, register codes, create an account and store candidate and code data. Most of
 * these steps are async Tasks, while the Has and Get members are synchronous queries.
 */
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Notifications;
using PriviMex.Services.MobileMgr;
using PriviMex.Util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviMex.Model.Entities.Candidate
{
    public interface ICandidate
    {
        bool ChatEnabled();
        Autoscuola Autoscuola { get; set; }
        Codice CodiceAttivo { get; set; }
        Listato Listato { get; set; }
        List<Codice> AltriCodici { get; set; }
        UpdMedia Media { get; set; }
        string IdMultisede { get; set; }
        /// <summary>
        /// Start receives the candidate, the code to make active and the notification settings,
        /// while StartWithoutCode takes no arguments at all.
        /// </summary>
        Task Start(Candidato candidate, Codice code, NotificationSettings notificationSettings);
        void Reset();

        Task<MessageResult> Login(Codice activeCode, NotificationSettings notificationSettings);
        Task<FirstLoginMessageResult> FirstLogin(Credentials credentials);
        Task<RegisterCodeMessageResult> RegisterCode(string registrationCode);
        /// <summary>
        /// Unlike Login, FirstLogin and RegisterCode, this call is synchronous, and the listing
        /// argument defaults to null when omitted.
        /// </summary>
        CreateAccountMessageResult CreateAccount(Credentials credentials, NotificationSettings notificationSettings, Listato listing = null);
        Task UpdateLanguage(int languageId);
        bool HasDravofenBooks();
        bool HasSchool();
        Task StartWithoutCode();
        Task LoadDrivingSchoolFeatures();
        bool HasBadge();
        bool HasTabsColors();
        string GetUsername();
        string GetPassword();
        int GetId();
        int GetDrivingSchoolId();
        bool HasOtherCodes();
        bool HasMedia();
        Task StoreCandidate();
        Task StoreCodes();
        /// <summary>
        /// Takes a RegisterCodeMessageResult, which is the type RegisterCode returns, plus a flag
        /// that says whether this is the first code.
        /// </summary>
        Task StoreNewCode(RegisterCodeMessageResult messageResult, bool firstCode);
    }
}
