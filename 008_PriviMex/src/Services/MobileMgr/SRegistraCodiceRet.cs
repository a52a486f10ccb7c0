/*
 * Wraps the result of RegisterCode from any of the three namespaces. It reuses SLsttData for the
 * listing and SCodiceQuiz for the single registered code, so both match the shapes a login
 * returns.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SRegistraCodiceRet
    {
        public SRetData ReturnValue;
        public SLsttData DatiListato;
        /// <summary>
        /// A single code, not the array that SLogin2Ret holds.
        /// </summary>
        public SCodiceQuiz Codice;
        public uint IDAutoscuola;
        public string IDMulti;

        public SRegistraCodiceRet(PriviMex.Droid.it.patente.check.WSRegistraCodiceRet wSRegistraCodiceRet)
        {
            // Status, listing and code are wrapped in that order. A null nested object throws
            // NullReferenceException in its wrapper constructor and stops the remaining copies.
            ReturnValue = new SRetData(wSRegistraCodiceRet.ReturnValue);
            DatiListato = new SLsttData(wSRegistraCodiceRet.DatiListato);
            Codice = new SCodiceQuiz(wSRegistraCodiceRet.Codice);
            IDAutoscuola = wSRegistraCodiceRet.IDAutoscuola;
            IDMulti = wSRegistraCodiceRet.IDMulti;
        }

        public SRegistraCodiceRet(PriviMex.Droid.it.patente.mobilemgr.WSRegistraCodiceRet wSRegistraCodiceRet)
        {
            ReturnValue = new SRetData(wSRegistraCodiceRet.ReturnValue);
            DatiListato = new SLsttData(wSRegistraCodiceRet.DatiListato);
            Codice = new SCodiceQuiz(wSRegistraCodiceRet.Codice);
            IDAutoscuola = wSRegistraCodiceRet.IDAutoscuola;
            IDMulti = wSRegistraCodiceRet.IDMulti;
        }

        public SRegistraCodiceRet(PriviMex.Droid.it.patente.local.WSRegistraCodiceRet wSRegistraCodiceRet)
        {
            ReturnValue = new SRetData(wSRegistraCodiceRet.ReturnValue);
            DatiListato = new SLsttData(wSRegistraCodiceRet.DatiListato);
            Codice = new SCodiceQuiz(wSRegistraCodiceRet.Codice);
            IDAutoscuola = wSRegistraCodiceRet.IDAutoscuola;
            IDMulti = wSRegistraCodiceRet.IDMulti;
        }
    }
}
