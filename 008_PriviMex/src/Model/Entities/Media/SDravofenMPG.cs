using System.Net;

namespace PriviMex.Model.Entities.Media
{
    /// <summary>
    /// A lesson video found by URL.
    /// </summary>
    public class SDravofenMPG : ISMedia
    {
        /// <summary>
        /// The path where the media file is found
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The constructor for a MPG object
        /// </summary>
        /// <param name="url">Url of the resource</param>
        /// <param name="is360">True if it is a low res media</param>
        /// <param name="lowResolution">True if it has to be retrieved a low resolution video</param>
        public SDravofenMPG(string url, bool is360, bool lowResolution)
        {
            // A low resolution copy is picked by adding "L" before ".mp4". Example: "a.mp4"
            // becomes "aL.mp4". This happens only when both flags are true.
            if (is360 && lowResolution)
            {
                url = url.Replace(".mp4", "L.mp4");
            }

            Path = url;
        }

        /// <summary>
        /// Try to resolve if the MPG exists
        /// </summary>
        public bool Exists()
        {
            // The response is disposed straight away. A failed request throws out of this method,
            // so a false result is never returned.
            using (WebRequest.Create(Path).GetResponse())
            {
            }
            return true;
        }
    }
}
