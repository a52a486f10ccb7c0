/*
 * Contract for playing audio from a source string, stopping it and checking whether it plays.
 */
using Android.OS;

namespace PriviMex.Dependencies
{
    public interface IAudio
    {
        bool Play(string source);

        bool Stop();

        bool IsPlaying();
    }
}
