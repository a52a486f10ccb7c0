/*
 * Implements IMobileMgr by forwarding each call to one IDravofenMobileMgrExservice instance
 * created in the constructor, with ServiceKey always as the first argument. Most int parameters
 * are cast to uint, and each raw response is wrapped in the matching S*Ret or SRetData type that
 * MobileMgrService reads. No method adds its own checks, so null arguments and negative ids reach
 * the cast or the proxy unchanged.
 */
using PriviMex.Droid.it.patente.check;
using PriviMex.Model.Entities;
using PriviMex.Notifications;
using PriviMex.Services.Interface;
using PriviMex.Util;

namespace PriviMex.Services.MobileMgr
{
    public class SMobileMgrCheck : IMobileMgr
    {
        /// <summary>
        /// Sent as the first argument of every proxy call.
        /// </summary>
        private const string ServiceKey = "YOUR_SERVICE_KEY";

        /// <summary>
        /// One proxy per SMobileMgrCheck, reused by every method.
        /// </summary>
        private readonly IDravofenMobileMgrExservice _mobileMgrService;
    
        public SMobileMgrCheck()
        {
            _mobileMgrService = new IDravofenMobileMgrExservice();
        }

        public SCreateAccountRet CheckLogin(string username)
        {
            return new SCreateAccountRet(_mobileMgrService.CheckLogin(ServiceKey,username));
        }

        public SCreateAccountRet CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo)
        {
            // Credentials and notification fields are passed in order, with Enabled cast to uint.
            return new SCreateAccountRet(_mobileMgrService.CreateAccount(ServiceKey,credentials.Username,credentials.Password,credentials.Mail,notificationSettings.AppVersion,notificationSettings.AppId,notificationSettings.RegistrationId,(uint) notificationSettings.Enabled, deviceInfo));
        }

        /// <summary>
        /// Casts are unchecked by default, so a negative argument wraps around, e.g. id -1 becomes
        /// 4294967295.
        /// </summary>
        public SAudioRet GetAudio(int kid, int id, int type, int language)
        {
            return new SAudioRet(_mobileMgrService.GetAudio(ServiceKey,(uint) kid,(uint) id,(uint) type,(uint) language));
        }

        public SAutoDataRet GetSkin(int candidateId, int drivingSchoolId)
        {
            return new SAutoDataRet(_mobileMgrService.GetSkin(ServiceKey,(uint) candidateId,(uint) drivingSchoolId));
        }

        public SErrTra GetErrTra(int errorId, int kid, int requestType, int language)
        {
            return new SErrTra(_mobileMgrService.GetErrTra(ServiceKey, (uint) errorId,(uint) kid, (uint) requestType, (uint)language));
        }

        public SJSONDataRet GetInfoListati()
        {
            return new SJSONDataRet(_mobileMgrService.GetInfoListati(ServiceKey));
        }

        public SJSONDataRet GetManPage(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language)
        {
            return new SJSONDataRet(_mobileMgrService.GetManPage(ServiceKey, (uint) idlw,(uint) idhw,(uint) sheetId,(uint) kid, (uint) questionNumber, (uint) language));
        }

        /// <summary>
        /// courseId is moved ahead of lessons to match the proxy's parameter order.
        /// </summary>
        public SJSONDataRet GetRipasso(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson)
        {
            return new SJSONDataRet(_mobileMgrService.GetRipasso(ServiceKey,(uint) candidateId,(uint) codeId,(uint) courseId,lessons,quizBufferJson));
        }

        public SJSONDataRet GetStats2(int candidateId, int activeCodeId)
        {
            return new SJSONDataRet(_mobileMgrService.GetStats2(ServiceKey, (uint) candidateId,(uint) activeCodeId));
        }

        /// <summary>
        /// languageId is passed as int, without the uint cast the other ids get.
        /// </summary>
        public SUrlRet GetUrl(int resourceId, int listingId, bool mode, int languageId = 0)
        {
            return new SUrlRet(_mobileMgrService.GetUrl(ServiceKey, (uint) resourceId, (uint) listingId, mode, languageId));
        }

        public SJSONDataRet LoadScheda2(int candidateId, int codeId, int idshw, int idslw)
        {
            return new SJSONDataRet(_mobileMgrService.LoadScheda2(ServiceKey,(uint) candidateId,(uint) codeId,(uint) idshw,(uint) idslw));
        }

        public SLogin2Ret Login2(Credentials credentials, string deviceInfo, int codeId = 0)
        {
            return new SLogin2Ret(_mobileMgrService.Login2(ServiceKey,credentials.Username,credentials.Password,(uint) codeId, deviceInfo));
        }

        /// <summary>
        /// Reads IdCodice, IdListato and Listato.VerData from activeCode, so both activeCode and
        /// its Listato must be non-null.
        /// </summary>
        public SLogin2Ret Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo)
        {
            return new SLogin2Ret(_mobileMgrService.Login3(ServiceKey,credentials.Username,credentials.Password,(uint) activeCode.IdCodice,(uint) activeCode.IdListato, (uint) activeCode.Listato.VerData, notificationSettings.AppVersion, notificationSettings.AppId,notificationSettings.RegistrationId,(uint) notificationSettings.Enabled, deviceInfo));
        }

        public SRegistraCodiceRet RegisterCode(int userId, string codeStringToRegister)
        {
            return new SRegistraCodiceRet(_mobileMgrService.RegisterCode(ServiceKey,(uint) userId,codeStringToRegister));
        }

        /// <summary>
        /// Only the username and mail are sent for recovery.
        /// </summary>
        public SRetData Recupero(RescuePassword rescuePassword)
        {
            return new SRetData(_mobileMgrService.Recupero(ServiceKey,rescuePassword.Username,rescuePassword.Mail));
        }

        public SRetData SaveSchede2(int candidateId, int codeId, string json)
        {
            return new SRetData(_mobileMgrService.SaveSchede2(ServiceKey,(uint) candidateId,(uint) codeId,json));
        }

        /// <summary>
        /// The product codes and coordinates pass through as int, without casts.
        /// </summary>
        public SAutoDataArrayRet CercaScuoleProdotti(int[] prodotti, int ULat, int ULong, int dist, int limit)
        {
            return new SAutoDataArrayRet(_mobileMgrService.CercaScuoleProdotti(ServiceKey, prodotti, ULat, ULong, dist, limit));
        }

        public SJSONDataRet UpdData2(int candidateId, int activeCodeId, int languageId)
        {
            return new SJSONDataRet(_mobileMgrService.UpdData2(ServiceKey, (uint) candidateId,(uint)activeCodeId, (uint) languageId));
        }

        public SJSONDataRet UpdMedia(int candidateId, int activeCodeId, bool demoMode)
        {
            return new SJSONDataRet(_mobileMgrService.UpdMedia(ServiceKey, (uint) candidateId,(uint)activeCodeId, demoMode));
        }

        public SJSONDataRet UpdSchede2(int candidateId, int codeId, int language, string appVersion)
        {
            return new SJSONDataRet(_mobileMgrService.UpdSchede2(ServiceKey, (uint) candidateId, (uint) codeId, appVersion));
        }

        /// <summary>
        /// notificationEnabled is cast to uint like the other numeric fields.
        /// </summary>
        public SRetData SaveNotificationData(int candidateId, string appVersion, string appID, string regID, int notificationEnabled, string deviceInfo)
        {
            return  new SRetData(_mobileMgrService.SaveNotificationData(ServiceKey,(uint) candidateId,appVersion, appID,regID,(uint) notificationEnabled, deviceInfo));
        }
    }
}
