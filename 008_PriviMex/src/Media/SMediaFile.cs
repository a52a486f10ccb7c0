using System;
using System.IO;

namespace PriviMex.Media
{
    /// <summary>
    /// A picture taken or picked on the device: the file it was saved to and its stream.
    /// </summary>
    public class SMediaFile : IDisposable
    {
        public SMediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
        }
    }
}
