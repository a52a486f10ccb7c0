/*
 * Implements IMobileMgr over the client in the mobilemgr namespace, with the same method
 * signatures as the local-namespace manager. Each call casts ids to uint, sends _token first,
 * invokes the remote operation of the same name and wraps the reply in the matching S* type. The
 * fully qualified field type selects this namespace's client. Only the client object is kept, and
 * nothing catches its exceptions, so transport or service failures reach the caller.
 */
using PriviMex.Model.Entities;
using PriviMex.Notifications;
using PriviMex.Services.Interface;
using PriviMex.Util;
using static PriviMex.Services.MobileMgr.SMobileMgrWrapper;

namespace PriviMex.Services.MobileMgr
{
    public class SMobileMgrMilano : IMobileMgr
    {
        /// <summary>
        /// The namespace prefix selects the mobilemgr client from among the same-named classes of
        /// the service namespaces.
        /// </summary>
        private Droid.it.patente.mobilemgr.IDravofenMobileMgrExservice _mobileMgrService;

        public SMobileMgrMilano()
        {
            _mobileMgrService = new Droid.it.patente.mobilemgr.IDravofenMobileMgrExservice();
        }

        public SCreateAccountRet CheckLogin(string username)
        {
            return new SCreateAccountRet(_mobileMgrService.CheckLogin(_token, username));
        }

        public SCreateAccountRet CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo)
        {
            // Credentials and notification settings are flattened into nine positional arguments.
            // Their order must match the client signature exactly, because several are strings and
            // a swap would still compile.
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
            // A negative kid, id, type or language wraps when cast to uint in the default
            // unchecked context; for example, -2 becomes 4294967294.
            return new SAudioRet(_mobileMgrService.GetAudio(_token, (uint)kid, (uint)id, (uint)type, (uint)language));
        }

        public SAutoDataRet GetSkin(int candidateId, int drivingSchoolId)
        {
            // Returns a single school record as SAutoDataRet, the same type CercaScuoleProdotti
            // uses for each element.
            return new SAutoDataRet(_mobileMgrService.GetSkin(_token, (uint)candidateId, (uint)drivingSchoolId));
        }

        public SErrTra GetErrTra(int errorId, int kid, int requestType, int language)
        {
            return new SErrTra(_mobileMgrService.GetErrTra(_token, (uint)errorId, (uint)kid, (uint)requestType, (uint)language));
        }

        public SJSONDataRet GetInfoListati()
        {
            // Takes no ids, only the token, and returns the listings as JSON text.
            return new SJSONDataRet(_mobileMgrService.GetInfoListati(_token));
        }

        public SJSONDataRet GetManPage(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language)
        {
            // Six numeric arguments, all cast to uint and sent in signature order after the token.
            return new SJSONDataRet(_mobileMgrService.GetManPage(_token, (uint)idlw, (uint)idhw, (uint)sheetId, (uint)kid, (uint)questionNumber, (uint)language));
        }

        public SJSONDataRet GetRipasso(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson)
        {
            // courseId is moved ahead of lessons in the call, so the remote order is token,
            // candidate, code, course, lessons, buffer.
            return new SJSONDataRet(_mobileMgrService.GetRipasso(_token, (uint)candidateId, (uint)codeId, (uint)courseId, lessons, quizBufferJson));
        }

        public SJSONDataRet GetStats2(int candidateId, int activeCodeId)
        {
            return new SJSONDataRet(_mobileMgrService.GetStats2(_token, (uint)candidateId, (uint)activeCodeId));
        }

        public SUrlRet GetUrl(int resourceId, int listingId, bool mode, int languageId = 0)
        {
            // languageId is the only numeric argument left signed here, and mode is sent as a
            // bool.
            return new SUrlRet(_mobileMgrService.GetUrl(_token, (uint)resourceId, (uint)listingId, mode, languageId));
        }

        public SJSONDataRet LoadScheda2(int candidateId, int codeId, int idshw, int idslw)
        {
            return new SJSONDataRet(_mobileMgrService.LoadScheda2(_token, (uint)candidateId, (uint)codeId, (uint)idshw, (uint)idslw));
        }

        public SLogin2Ret Login2(Credentials credentials, string deviceInfo, int codeId = 0)
        {
            // With the default codeId of 0, the call sends 0 as the code id.
            return new SLogin2Ret(_mobileMgrService.Login2(_token, credentials.Username, credentials.Password, (uint)codeId, deviceInfo));
        }

        public SLogin2Ret Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo)
        {
            // Needs a non-null activeCode with a non-null Listato. Its IdCodice, IdListato and
            // Listato.VerData are each cast to uint before the call.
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
            // userId is cast to uint, and the code text is passed unchanged.
            return new SRegistraCodiceRet(_mobileMgrService.RegisterCode(_token, (uint)userId, codeStringToRegister));
        }

        public SRetData Recupero(RescuePassword rescuePassword)
        {
            return new SRetData(_mobileMgrService.Recupero(_token, rescuePassword.Username, rescuePassword.Mail));
        }

        public SRetData SaveSchede2(int candidateId, int codeId, string json)
        {
            // The JSON text is sent as given, and only the status comes back.
            return new SRetData(_mobileMgrService.SaveSchede2(_token, (uint)candidateId, (uint)codeId, json));
        }

        public SAutoDataArrayRet CercaScuoleProdotti(int[] prodotti, int ULat, int ULong, int dist, int limit)
        {
            // No casts here: the product id array, the coordinates, the distance and the limit go
            // to the client as signed values.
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
            // The notification flag is cast to uint along with the candidate id, and the reply is
            // a bare status.
            return new SRetData(_mobileMgrService.SaveNotificationData(_token, (uint)candidateId, appVersion, appID, regID, (uint)notificationEnabled, deviceInfo));
        }
    }
}
