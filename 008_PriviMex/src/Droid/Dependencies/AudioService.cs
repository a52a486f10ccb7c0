/*
 * Plays MP3 audio passed as a base64 string through one Android MediaPlayer. Play creates that
 * player, and Stop or the end of playback releases it. A null player means nothing is loaded, so
 * IsPlaying reports false.
 */
using Android.Media;

namespace PriviMex.Droid.Dependencies
{
    public class AudioService : PriviMex.Dependencies.IAudio
    {
        private MediaPlayer mediaPlayer;

        public bool IsPlaying()
        {
            if (mediaPlayer == null)
            {
                return false;
            }
            return mediaPlayer.IsPlaying;
        }

        public bool Play(string base64EncodedString)
        {
            // Any previous player is stopped and released first, so only one clip plays at a time.
            if (mediaPlayer != null)
            {
                Stop();
            }

            string audioDataUri = "data:audio/mp3;base64," + base64EncodedString;

            mediaPlayer = new MediaPlayer();
            mediaPlayer.SetDataSource(audioDataUri);
            // Prepare is synchronous, so Play blocks until the data URI is decoded and ready
            // before Start is reached.
            mediaPlayer.Prepare();
            mediaPlayer.Completion += (sender, args) =>
            {
                if (mediaPlayer != null)
                {
                    mediaPlayer.Reset();
                    mediaPlayer.Release();
                    mediaPlayer = null;
                }
            };
            mediaPlayer.Start();

            return true;
        }

        public bool Stop()
        {
            if (mediaPlayer != null)
            {
                mediaPlayer.Stop();
                mediaPlayer.Reset();
                mediaPlayer.Release();
                mediaPlayer = null;
            }

            return true;
        }
    }
}
