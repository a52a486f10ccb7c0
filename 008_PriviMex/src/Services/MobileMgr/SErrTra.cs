/*
 * Carries the response of GetErrTra: four text fields and a status, copied from the same-named
 * result of the check, mobilemgr or local namespace. Strings are assigned as received, so a null
 * from the service stays null here.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SErrTra
    {
        public SRetData ReturnValue;

        public string ErrTitle;
        public string ErrTra;
        public string ErrSpie;
        public string ErrTraOk;

        public SErrTra(PriviMex.Droid.it.patente.check.WSErrTra wsErrTra)
        {
            // The status is wrapped first, so a source without ReturnValue throws before any text
            // is copied.
            ReturnValue = new SRetData(wsErrTra.ReturnValue);
            ErrTitle = wsErrTra.ErrTitle;
            ErrTra = wsErrTra.ErrTra;
            ErrSpie = wsErrTra.ErrSpie;
            ErrTraOk = wsErrTra.ErrTraOk;
        }

        public SErrTra(PriviMex.Droid.it.patente.mobilemgr.WSErrTra wsErrTra)
        {
            ReturnValue = new SRetData(wsErrTra.ReturnValue);
            ErrTitle = wsErrTra.ErrTitle;
            ErrTra = wsErrTra.ErrTra;
            ErrSpie = wsErrTra.ErrSpie;
            ErrTraOk = wsErrTra.ErrTraOk;
        }

        public SErrTra(PriviMex.Droid.it.patente.local.WSErrTra wsErrTra)
        {
            ReturnValue = new SRetData(wsErrTra.ReturnValue);
            ErrTitle = wsErrTra.ErrTitle;
            ErrTra = wsErrTra.ErrTra;
            ErrSpie = wsErrTra.ErrSpie;
            ErrTraOk = wsErrTra.ErrTraOk;
        }
    }
}
