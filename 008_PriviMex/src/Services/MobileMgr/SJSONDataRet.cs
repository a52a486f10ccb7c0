/*
 * Holds the JSON string and the status that many manager calls return, such as GetStats2, UpdData2
 * and LoadScheda2. It is built from any of the three namespaces without parsing the text.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SJSONDataRet
    {
        /// <summary>
        /// Kept as raw text; nothing here parses or validates it.
        /// </summary>
        public string JSONData;
        public SRetData ReturnValue;

        public SJSONDataRet(PriviMex.Droid.it.patente.check.WSJSONDataRet dataret)
        {
            JSONData = dataret.JSONData;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }

        public SJSONDataRet(PriviMex.Droid.it.patente.mobilemgr.WSJSONDataRet dataret)
        {
            JSONData = dataret.JSONData;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }

        public SJSONDataRet(PriviMex.Droid.it.patente.local.WSJSONDataRet dataret)
        {
            JSONData = dataret.JSONData;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }
    }
}
