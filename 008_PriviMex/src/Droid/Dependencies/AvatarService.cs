using System.IO;
using PriviMex.Avatar;
using PriviMex.SettingsService;

namespace PriviMex.Droid.Dependencies
{
    /// <summary>
    /// Keeps the path of the learner's avatar picture in the settings; an empty path is the
    /// default avatar. A replaced picture of the app's own avatar folder is deleted.
    /// </summary>
    public class AvatarService : IAvatarService
    {
        public const string AvatarFolder = "Avatar";

        private readonly LocalSettingsService _settings = new LocalSettingsService();

        public static string AvatarDirectory => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, AvatarFolder);

        public void SetAvatar(string path)
        {
            var old = GetAvatar();
            if (!string.IsNullOrEmpty(old) && old != path && Path.GetDirectoryName(old) == AvatarDirectory && File.Exists(old))
            {
                File.Delete(old);
            }
            _settings.SetString(LocalSettingsService.Avatar, path ?? string.Empty);
        }

        public string GetAvatar()
        {
            return _settings.GetString(LocalSettingsService.Avatar);
        }
    }
}
