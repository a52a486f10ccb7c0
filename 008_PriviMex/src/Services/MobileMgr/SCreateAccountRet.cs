/*
 * Wraps the account result that CheckLogin and CreateAccount return in the managers, from any of
 * the three service namespaces. It becomes one type that holds the candidate id, the Suggest text
 * and the status.
 */
using PriviMex.Services;

namespace PriviMex.Services.MobileMgr
{
    public class SCreateAccountRet
    {
        /// <summary>
        /// Copied unchanged as an unsigned value; nothing on this path checks or converts it.
        /// </summary>
        public uint IDCandidato;
        public string Suggest;
        public SRetData ReturnValue;

        public SCreateAccountRet(PriviMex.Droid.it.patente.check.WSCreateAccountRet dataret)
        {
            IDCandidato = dataret.IDCandidato;
            Suggest = dataret.Suggest;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }

        public SCreateAccountRet(PriviMex.Droid.it.patente.mobilemgr.WSCreateAccountRet dataret)
        {
            IDCandidato = dataret.IDCandidato;
            Suggest = dataret.Suggest;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }

        public SCreateAccountRet(PriviMex.Droid.it.patente.local.WSCreateAccountRet dataret)
        {
            IDCandidato = dataret.IDCandidato;
            Suggest = dataret.Suggest;
            ReturnValue = new SRetData(dataret.ReturnValue);
        }
    }

}
