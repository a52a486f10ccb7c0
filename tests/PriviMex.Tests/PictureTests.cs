using System;
using System.IO;
using Plugin.CurrentActivity;
using PriviMex.Avatar;
using PriviMex.Droid;
using PriviMex.Droid.Dependencies;
using PriviMex.Media;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static PriviMex.Tests.AccountFixture;

namespace PriviMex.Tests
{
    /// <summary>
    /// The account picture of the account tab (edit mode: gallery, crop, reset) and the storage
    /// permission screen it reaches, with the picture handed in by the console.
    /// </summary>
    [Collection("App statics")]
    public class PictureTests : IClassFixture<AccountFixture>, IDisposable
    {
        private readonly AccountFixture _f;
        private readonly string _picture;
        private readonly string _dataDir = Environment.GetEnvironmentVariable("PRIVIMEX_DATA_DIR");

        public PictureTests(AccountFixture f)
        {
            _f = f;
            // The device's files (pictures, avatar) go to the fixture's folder.
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", Path.Combine(_f.Dir, "device"));
            _f.ResetApp();
            // As MainActivity does.
            DependencyService.Register<IAvatarService, AvatarService>();
            DependencyService.Register<IMultimedia, MultimediaImplementation>();
            // A 300x200 picture in the "phone's gallery".
            _picture = Path.Combine(_f.Dir, "photo.png");
            using (var surface = SKSurface.Create(new SKImageInfo(300, 200)))
            {
                surface.Canvas.Clear(SKColors.OrangeRed);
                using (var data = surface.Snapshot().Encode(SKEncodedImageFormat.Png, 100))
                    File.WriteAllBytes(_picture, data.ToArray());
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", _dataDir);
        }

        /// <summary>Taps the element whose line has the text (the screen is the message if there is none).</summary>
        private static string Tap(string screen, string text)
        {
            Assert.True(screen.Contains(text), screen);
            return TextScreen.Command("tap " + N(screen, text));
        }

        /// <summary>Runs the command, then lets the app work until the screen shows the text or an alert (at most ~20 s).</summary>
        private static string Wait(string command, string text)
        {
            var screen = TextScreen.Command(command);
            for (int i = 0; i < 50 && !screen.Contains(text) && !screen.Contains("ALERT"); i++)
                screen = TextScreen.Command("wait 0.2");
            return screen;
        }

        /// <summary>Signs a new learner in on MainActivity (whose activity results reach the app) and opens the avatar's edit mode.</summary>
        private string EditAvatar()
        {
            var activity = new MainActivity();
            CrossCurrentActivity.Current.Init(activity, null);
            TextScreen.Attach(Application.Current, activity);
            LogIn(_f.NewAccount(1));
            return Tap(Wait("tab 3", "ic_edit_image.png"), "ic_edit_image.png");
        }

        /// <summary>Job 3: a gallery picture, cropped square, becomes the avatar; the reset brings the default back and deletes it.</summary>
        [Fact]
        public void GalleryPictureCroppedBecomesTheAvatarAndResetRemovesIt()
        {
            string avatar = null, edit = null, crop = null, shown = null, reset = null;
            var size = default(SKSizeI);
            OnScreen(() => new ContentPage(), () =>
            {
                edit = EditAvatar();
                var gallery = Tap(edit, "ic_photo_library.png");
                Assert.Contains("the gallery is open", gallery);
                crop = Wait("gallery " + _picture, "Ritaglia Immagine");
                shown = Tap(crop, "] Ritaglia");
                shown = Wait("s", "La tua immagine");
                avatar = new AvatarService().GetAvatar();
                using (var codec = SKCodec.Create(avatar))
                    size = codec.Info.Size;
                reset = Tap(shown, "ic_trash.png");
            });

            Assert.Contains("La tua immagine", edit);
            Assert.Contains("(page CropPage)", crop);
            Assert.Contains("Image " + avatar, shown);
            Assert.Equal(new SKSizeI(100, 100), size);
            Assert.Contains("ic_account.png", reset);
            Assert.False(File.Exists(avatar));
            Assert.Equal(string.Empty, new AvatarService().GetAvatar());
        }

        /// <summary>Job 4: with storage denied, the gallery button shows the permission screen; granted there, the gallery opens.</summary>
        [Fact]
        public void DeniedStorageShowsThePermissionScreenUntilGranted()
        {
            string permission = null, question = null, back = null, gallery = null;
            Environment.SetEnvironmentVariable("PRIVIMEX_DENIED_PERMISSIONS", "Storage");
            try
            {
                OnScreen(() => new ContentPage(), () =>
                {
                    var edit = EditAvatar();
                    Tap(edit, "ic_photo_library.png");
                    permission = Wait("s", "StorageSinglePermission");
                    Tap(permission, "[ Attiva ]");
                    question = Wait("s", "ALERT");
                    TextScreen.Command("yes");
                    back = Wait("s", "La tua immagine");
                    gallery = Tap(back, "ic_photo_library.png");
                    TextScreen.Command("back");
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("PRIVIMEX_DENIED_PERMISSIONS", null);
            }

            Assert.Contains("Contenuti multimediali", permission);
            Assert.Contains("Consentire a PriviMex l'accesso a: Storage?", question);
            Assert.DoesNotContain("StorageSinglePermission", back);
            Assert.Contains("the gallery is open", gallery);
        }
    }
}
