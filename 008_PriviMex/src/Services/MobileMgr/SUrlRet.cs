/*
 * Wraps GetUrl's reply from any of the three namespaces: the URL string, the unsigned UrlKind
 * value and the status, all copied as received.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SUrlRet
    {
        public uint UrlKind;
        public string Url;
        public SRetData ReturnValue;

        public SUrlRet(PriviMex.Droid.it.patente.check.WSUrlRet dataret)
        {
            // UrlKind is kept as the raw number; nothing here maps it to a meaning.
            UrlKind = dataret.UrlKind;
            Url = dataret.Url;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }

        public SUrlRet(PriviMex.Droid.it.patente.mobilemgr.WSUrlRet dataret)
        {
            UrlKind = dataret.UrlKind;
            Url = dataret.Url;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }

        public SUrlRet(PriviMex.Droid.it.patente.local.WSUrlRet dataret)
        {
            UrlKind = dataret.UrlKind;
            Url = dataret.Url;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }
    }
}
