/*
 * Status record nested in the result types and returned alone by Recupero and SaveSchede2: an
 * error number and its text, copied from WSRetData of any of the three namespaces.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SRetData
    {
        public uint ErrorNo;
        public string ErrorText;

        public SRetData(PriviMex.Droid.it.patente.check.WSRetData dataret)
        {
            // The parameter is read directly, so a null source throws NullReferenceException.
            ErrorNo = dataret.ErrorNo;
            ErrorText = dataret.ErrorText;
        }

        public SRetData(PriviMex.Droid.it.patente.mobilemgr.WSRetData dataret)
        {
            ErrorNo = dataret.ErrorNo;
            ErrorText = dataret.ErrorText;
        }

        public SRetData(PriviMex.Droid.it.patente.local.WSRetData dataret)
        {
            ErrorNo = dataret.ErrorNo;
            ErrorText = dataret.ErrorText;
        }
    }
}
