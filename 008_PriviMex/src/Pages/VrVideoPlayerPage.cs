/*
 * Holds playback options for a VR video as four plain settable properties: the video URL, a mute
 * flag, an IsAula flag and a cardboard flag. The page has no logic of its own.
 */
namespace PriviMex.Pages
{
    public class VrVideoPlayerPage : BasePage
    {
        #region Properties

        public string UrlVideo
        {
            get;
            set;
        }

        public bool AudioMute
        {
            get;
            set;
        }

        public bool IsAula
        {
            get;
            set;
        }

        public bool CardboardEnabled
        {
            get;
            set;
        }

        #endregion

    }
}
