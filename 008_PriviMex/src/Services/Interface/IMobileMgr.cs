/*
 * Declares two matching contracts for the mobile manager backend. IMobileMgr returns S-prefixed
 * records, and IMobileMgrService returns MessageResult-style wrappers, some of them as Tasks.
 * Several pairs share their parameters but not their names: RescuePassword and Recupero, SaveSheet
 * and SaveSchede2, LoadScheda and LoadScheda2, GetStats and GetStats2, GetManual and GetManPage,
 * GetDrivingSchool and GetSkin, GetRipassoErrori and GetRipasso. Where the parameters differ, the
 * member says so.
 */
using PriviMex.GeoCoordinate;
using PriviMex.Model.Entities;
using PriviMex.Notifications;
using PriviMex.Services.MobileMgr;
using PriviMex.Util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviMex.Services.Interface
{
    public interface IMobileMgrService
    {
        /// <summary>
        /// Takes one coordinate value and a kid, whereas CercaScuoleProdotti takes a product id
        /// array, latitude and longitude as ints, a distance and a limit.
        /// </summary>
        List<Autoscuola> SearchSchool(SGeoCoordinate coordinates, int kid);
        MessageResult RescuePassword(RescuePassword rescuePassword);
        /// <summary>
        /// Login2 returns FirstLoginMessageResult and Login3 returns LoginMessageResult, while on
        /// IMobileMgr both return SLogin2Ret. If codeId is omitted it defaults to 0.
        /// </summary>
        Task<FirstLoginMessageResult> Login2(Credentials credentials, string deviceInfo, int codeId = 0);
        Task<LoginMessageResult> Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo);
        /// <summary>
        /// This version takes full Credentials, but IMobileMgr.CheckLogin takes only a username
        /// string.
        /// </summary>
        CreateAccountMessageResult CheckLogin(Credentials credentials);
        CreateAccountMessageResult CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo);
        Task<RegisterCodeMessageResult> RegisterCode(int userId, string codeStringToRegister);
        Task<JsonMessageResult> GetInfoListati();
        JsonMessageResult UpdData2(int candidateId, int activeCodeId, int languageId);
        JsonMessageResult UpdSchede2(int candidateId, int codeId, int language, string appVersion);
        JsonMessageResult UpdMedia(int candidateId, int activeCodeId, bool demoMode);
        ByteArrayMessageResult GetAudio(int kid, int id, int type, int language);
        JsonMessageResult GetManual(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language);
        MessageResult SaveSheet(int candidateId, int codeId, string json);
        JsonMessageResult LoadScheda(int candidateId, int codeId, int idshw, int idslw);
        DrivingSchoolMessageResult GetDrivingSchool(int candidateId, int drivingSchoolId);
        JsonMessageResult GetStats(int candidateId, int activeCodeId);
        ErrorQuizMessageResult GetErrTra(int errorId, int kid, int requestType, int language);
        /// <summary>
        /// languageId defaults to 0 on both GetUrl methods, and the IMobileMgr version also
        /// requires a bool mode.
        /// </summary>
        UrlMessageResult GetUrl(int resourceId, int listingId, int languageId = 0);
        /// <summary>
        /// Like GetInfoListati, this call is async here, whereas its IMobileMgr counterpart
        /// GetRipasso is synchronous.
        /// </summary>
        Task<JsonMessageResult> GetRipassoErrori(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson);
        /// <summary>
        /// Takes a NotificationSettings object, whereas IMobileMgr.SaveNotificationData takes the
        /// app version, app id, registration id and an int notificationEnabled as separate values.
        /// </summary>
        MessageResult SaveNotificationData(int candidateId, NotificationSettings ns, string deviceInfo);
    }
}

namespace PriviMex.Services.Interface
{
    public interface IMobileMgr
    {
        SCreateAccountRet CheckLogin(string username);
        SCreateAccountRet CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo);
        SAudioRet GetAudio(int kid, int id, int type, int language);
        SAutoDataRet GetSkin(int candidateId, int drivingSchoolId);
        SErrTra GetErrTra(int errorId, int kid, int requestType, int language);
        SJSONDataRet GetInfoListati();
        SJSONDataRet GetManPage(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language);
        SJSONDataRet GetRipasso(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson);
        SJSONDataRet GetStats2(int candidateId, int activeCodeId);
        SUrlRet GetUrl(int resourceId, int listingId, bool mode, int languageId = 0);
        SJSONDataRet LoadScheda2(int candidateId, int codeId, int idshw, int idslw);
        SLogin2Ret Login2(Credentials credentials, string deviceInfo, int codeId = 0);
        SLogin2Ret Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo);
        SRegistraCodiceRet RegisterCode(int userId, string codeStringToRegister);
        SRetData Recupero(RescuePassword rescuePassword);
        SRetData SaveSchede2(int candidateId, int codeId, string json);
        SAutoDataArrayRet CercaScuoleProdotti(int[] prodotti, int ULat, int ULong, int dist, int limit);
        SJSONDataRet UpdData2(int candidateId, int activeCodeId, int languageId);
        SJSONDataRet UpdMedia(int candidateId, int activeCodeId, bool demoMode);
        SJSONDataRet UpdSchede2(int candidateId, int codeId, int language, string appVersion);
        SRetData SaveNotificationData(int candidateId, string appVersion, string appID, string regID, int notificationEnabled, string deviceInfo);
    }
}
