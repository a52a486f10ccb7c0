/*
 * Holds a video's frame position, type code and mute flag, filled from a ParserJson node, from
 * explicit values, or from the defaults in Reset.
 */
using PriviMex.Util;

namespace PriviMex.RealtimeDatabase.Model
{
    public class Video
    {

        public long PosizioneFrame { get; set; }
        public long Tipo { get; set; }
        public bool AudioMuto { get; set; }

        public Video()
        {
            this.Reset();
        }

        public Video(ParserJson VideoJson)
        {
            // Reset is not called first, so a key missing from the JSON leaves its property at the
            // C# default, and AudioMuto stays false rather than true.
            this.SetVideoFromJSON(VideoJson);
        }

        public Video(int tipo, int posizioneFrame, bool audioMuto)
        {
            PosizioneFrame = posizioneFrame;
            Tipo = tipo;
            AudioMuto = audioMuto;
        }

        public void SetVideoFromJSON(ParserJson videoJson)
        {
            if (videoJson != null && videoJson.Exists())
            {
                // Only keys present in the node overwrite their property; the others keep their
                // current values.
                if (videoJson.ChildExist("posizione_frame")) PosizioneFrame = videoJson.GetIntValue("posizione_frame");

                if (videoJson.ChildExist("tipo")) Tipo = videoJson.GetIntValue("tipo");

                if (videoJson.ChildExist("audio_muto")) AudioMuto = videoJson.GetBoolValue("audio_muto");
            }
            else
            {
                this.Reset();
            }
        }

        public void Reset()
        {
            this.PosizioneFrame = 0;
            this.Tipo = 0;
            this.AudioMuto = true;
        }
    }
}
