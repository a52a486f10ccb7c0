// Stands in for Xamarin.Essentials.FileSystem: the app's private data folder on this machine.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's data folder: $PRIVIMEX_DATA_DIR when set, otherwise ~/.privimex-device/files.
    /// It is created when first asked for.
    /// </summary>
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PRIVIMEX_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".privimex-device", "files");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
