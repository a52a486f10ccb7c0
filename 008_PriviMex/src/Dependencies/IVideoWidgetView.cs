/*
 * Contract for starting a video view from a URL with a cardboard flag, plus an Aula variant that
 * also takes an audio mute flag.
 */
using Android.Content;

namespace PriviMex.Dependencies
{
    public interface IVideoWidgetView
    {
        void InitializeVideoview(string url, bool cardboardEnabled);

        void InitializeVideoviewAula(string url, bool audioMuto, bool cardboardEnabled);
    }
}
