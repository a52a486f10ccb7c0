/*
 * Converts an audio result from the check, mobilemgr or local service namespace into one
 * SAudioRet, so callers read the status and the audio bytes the same way whichever endpoint
 * answered.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SAudioRet
    {
        public SRetData ReturnValue;
        /// <summary>
        /// Holds the same array reference as the source object, so the bytes are not copied.
        /// </summary>
        public byte[] Audio;

        public SAudioRet(PriviMex.Droid.it.patente.check.WSAudioRet dataret)
        {
            ReturnValue = new SRetData(dataret.ReturnValue);
            Audio = dataret.Audio;
        }

        public SAudioRet(PriviMex.Droid.it.patente.mobilemgr.WSAudioRet dataret)
        {
            ReturnValue = new SRetData(dataret.ReturnValue);
            Audio = dataret.Audio;
        }

        public SAudioRet(PriviMex.Droid.it.patente.local.WSAudioRet dataret)
        {
            ReturnValue = new SRetData(dataret.ReturnValue);
            Audio = dataret.Audio;
        }
    }
}
