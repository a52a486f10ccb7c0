/*
 * Builds one SAutoDataArrayRet from the array result of any of the three service namespaces. Each
 * source element is wrapped in a new SAutoDataRet in the same order, and the overall status
 * becomes an SRetData. The status of each element stays separate from the status of the whole
 * array.
 */
using PriviMex.Services.Interface;

namespace PriviMex.Services.MobileMgr
{
    public class SAutoDataArrayRet
    {
        public SAutoDataRet[] Elenco;
        public SRetData ReturnValue;

        public SAutoDataArrayRet(PriviMex.Droid.it.patente.check.WSAutoDataArrayRet wSAutoDataArray)
        {
            // Sized from the source array so that indexes match one to one. An empty source gives
            // an empty array, and a null Elenco throws NullReferenceException before the status is
            // read.
            Elenco = new SAutoDataRet[wSAutoDataArray.Elenco.Length];

            for (int a = 0; a < wSAutoDataArray.Elenco.Length; a++)
            {
                Elenco[a] = new SAutoDataRet(wSAutoDataArray.Elenco[a]);
            }

            ReturnValue = new SRetData(wSAutoDataArray.ReturnValue);
        }

        public SAutoDataArrayRet(PriviMex.Droid.it.patente.mobilemgr.WSAutoDataArrayRet wSAutoDataArray)
        {
            Elenco = new SAutoDataRet[wSAutoDataArray.Elenco.Length];

            for (int a = 0; a < wSAutoDataArray.Elenco.Length; a++)
            {
                Elenco[a] = new SAutoDataRet(wSAutoDataArray.Elenco[a]);
            }

            ReturnValue = new SRetData(wSAutoDataArray.ReturnValue);
        }

        public SAutoDataArrayRet(PriviMex.Droid.it.patente.local.WSAutoDataArrayRet wSAutoDataArray)
        {
            Elenco = new SAutoDataRet[wSAutoDataArray.Elenco.Length];

            for (int a = 0; a < wSAutoDataArray.Elenco.Length; a++)
            {
                Elenco[a] = new SAutoDataRet(wSAutoDataArray.Elenco[a]);
            }

            ReturnValue = new SRetData(wSAutoDataArray.ReturnValue);
        }
    }
}
