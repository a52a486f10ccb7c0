/*
 * Implements IMobileMgr against the service client of the local namespace. Each method takes
 * app-side values and casts ids and counts to the unsigned types the client expects. It then
 * passes the shared _token first, calls the remote operation of the same name and wraps the reply
 * in the matching S* type. The methods keep no state besides the client built in the constructor.
 * Nothing here catches exceptions, so any exception the client raises reaches the caller
 * unchanged.
 */
using PriviMex.Droid.it.patente.local;
using PriviMex.Model.Entities;
using PriviMex.Notifications;
using PriviMex.Services.Interface;
using PriviMex.Util;
using static PriviMex.Services.MobileMgr.SMobileMgrWrapper;

namespace PriviMex.Services.MobileMgr
{
    public class SMobileMgrLocale : IMobileMgr
    {
        /// <summary>
        /// Built once for each instance and reused for every call. The using of the local namespace
        /// makes this class name resolve to that namespace's client.
        /// </summary>
        private IDravofenMobileMgrExservice _mobileMgrService;

        public SMobileMgrLocale()
        {
            // Created in the constructor, so a failure to build the client shows up when the
            // manager is constructed, not on the first call.
            _mobileMgrService = new IDravofenMobileMgrExservice();
        }

        public SCreateAccountRet CheckLogin(string username)
        {
            // CheckLogin shares its result type with CreateAccount, so a username check comes back
            // as an SCreateAccountRet with its status in ReturnValue.
            return new SCreateAccountRet(_mobileMgrService.CheckLogin(_token, username));
        }

        public SCreateAccountRet CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo)
        {
            return new SCreateAccountRet(_mobileMgrService.CreateAccount(_token,
                                                              credentials.Username,
                                                              credentials.Password,
                                                              credentials.Mail,
                                                              notificationSettings.AppVersion,
                                                              notificationSettings.AppId,
                                                              notificationSettings.RegistrationId,
                                                              (uint)notificationSettings.Enabled,
                                                              deviceInfo
                                                            ));
        }

        public SAudioRet GetAudio(int kid, int id, int type, int language)
        {
            // Each int argument is cast to uint. In the default unchecked context a negative id
            // such as -1 becomes 4294967295 instead of failing, so callers must pass non-negative
            // values.
            return new SAudioRet(_mobileMgrService.GetAudio(_token, (uint)kid, (uint)id, (uint)type, (uint)language));
        }

        public SAutoDataRet GetSkin(int candidateId, int drivingSchoolId)
        {
            return new SAutoDataRet(_mobileMgrService.GetSkin(_token, (uint)candidateId, (uint)drivingSchoolId));
        }

        public SErrTra GetErrTra(int errorId, int kid, int requestType, int language)
        {
            return new SErrTra(_mobileMgrService.GetErrTra(_token, (uint)errorId, (uint)kid, (uint)requestType, (uint)language));
        }

        public SJSONDataRet GetInfoListati()
        {
            return new SJSONDataRet(_mobileMgrService.GetInfoListati(_token));
        }

        public SJSONDataRet GetManPage(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language)
        {
            return new SJSONDataRet(_mobileMgrService.GetManPage(_token, (uint)idlw, (uint)idhw, (uint)sheetId, (uint)kid, (uint)questionNumber, (uint)language));
        }

        public SJSONDataRet GetRipasso(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson)
        {
            // The argument order differs from this method's signature: courseId is sent before
            // lessons. The lessons array and the JSON text go through without conversion.
            return new SJSONDataRet(_mobileMgrService.GetRipasso(_token, (uint)candidateId, (uint)codeId, (uint)courseId, lessons, quizBufferJson));
        }

        public SJSONDataRet GetStats2(int candidateId, int activeCodeId)
        {
            return new SJSONDataRet(_mobileMgrService.GetStats2(_token, (uint)candidateId, (uint)activeCodeId));
        }

        public SUrlRet GetUrl(int resourceId, int listingId, bool mode, int languageId = 0)
        {
            // Unlike the other ids, languageId is sent as a signed int, and its default of 0
            // applies when the caller leaves it out.
            return new SUrlRet(_mobileMgrService.GetUrl(_token, (uint)resourceId, (uint)listingId, mode, languageId));
        }

        public SJSONDataRet LoadScheda2(int candidateId, int codeId, int idshw, int idslw)
        {
            return new SJSONDataRet(_mobileMgrService.LoadScheda2(_token, (uint)candidateId, (uint)codeId, (uint)idshw, (uint)idslw));
        }

        public SLogin2Ret Login2(Credentials credentials, string deviceInfo, int codeId = 0)
        {
            // codeId defaults to 0 when the caller picks no code, and it is cast like the other
            // ids.
            return new SLogin2Ret(_mobileMgrService.Login2(_token, credentials.Username, credentials.Password, (uint)codeId, deviceInfo));
        }

        public SLogin2Ret Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo)
        {
            // Reads activeCode.Listato.VerData, so activeCode and its Listato must be non-null.
            // Otherwise a NullReferenceException is thrown before any request is sent.
            return new SLogin2Ret(_mobileMgrService.Login3(_token,
                                                           credentials.Username,
                                                           credentials.Password,
                                                           (uint)activeCode.IdCodice,
                                                           (uint)activeCode.IdListato,
                                                           (uint)activeCode.Listato.VerData,
                                                           notificationSettings.AppVersion,
                                                           notificationSettings.AppId,
                                                           notificationSettings.RegistrationId,
                                                           (uint)notificationSettings.Enabled,
                                                           deviceInfo));
        }

        public SRegistraCodiceRet RegisterCode(int userId, string codeStringToRegister)
        {
            // The code string is sent as typed. The listing and code data come back through
            // SRegistraCodiceRet.
            return new SRegistraCodiceRet(_mobileMgrService.RegisterCode(_token, (uint)userId, codeStringToRegister));
        }

        public SRetData Recupero(RescuePassword rescuePassword)
        {
            // Returns the bare status, with no payload, for the given username and mail.
            return new SRetData(_mobileMgrService.Recupero(_token, rescuePassword.Username, rescuePassword.Mail));
        }

        public SRetData SaveSchede2(int candidateId, int codeId, string json)
        {
            return new SRetData(_mobileMgrService.SaveSchede2(_token, (uint)candidateId, (uint)codeId, json));
        }

        public SAutoDataArrayRet CercaScuoleProdotti(int[] prodotti, int ULat, int ULong, int dist, int limit)
        {
            // Coordinates, distance and limit are passed as signed ints without casts, and
            // prodotti goes through as the same array.
            return new SAutoDataArrayRet(_mobileMgrService.CercaScuoleProdotti(_token, prodotti, ULat, ULong, dist, limit));
        }

        public SJSONDataRet UpdData2(int candidateId, int activeCodeId, int languageId)
        {
            return new SJSONDataRet(_mobileMgrService.UpdData2(_token, (uint)candidateId, (uint)activeCodeId, (uint)languageId));
        }

        public SJSONDataRet UpdMedia(int candidateId, int activeCodeId, bool demoMode)
        {
            return new SJSONDataRet(_mobileMgrService.UpdMedia(_token, (uint)candidateId, (uint)activeCodeId, demoMode));
        }

        public SJSONDataRet UpdSchede2(int candidateId, int codeId, int language, string appVersion)
        {
            return new SJSONDataRet(_mobileMgrService.UpdSchede2(_token, (uint)candidateId, (uint)codeId, appVersion));
        }

        public SRetData SaveNotificationData(int candidateId, string appVersion, string appID, string regID, int notificationEnabled, string deviceInfo)
        {
            return null;
        }
    }
}
