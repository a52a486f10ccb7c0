/*
 * Runs the account tab: the avatar, the custom-quiz download, the results sync, the logout and the
 * links to the codes and badges pages. Each command is built the first time the page asks for it,
 * then reused. The download, sync, logout and codes commands share the base IsBusy flag, so a tap
 * is ignored while another of them runs. Picking an avatar uses its own _isPicking flag, so it can
 * run while those commands are busy. PickAvatar hands ShowAvatar to the crop page, so the avatar
 * shown here is read again from the settings once the crop page calls it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using Plugin.Permissions.Abstractions;
using PriviMex.Avatar;
using PriviMex.Media;
using PriviMex.Pages;
using PriviMex.Permissions;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The account tab: codes, the school's custom quizzes, the results sync with the school, the
    /// badges, the avatar and the logout from this device.
    /// </summary>
    public class AccountSettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Must match the AvatarPath property's name, because the setter raises the change under
        /// this string and not under the caller's name.
        /// </summary>
        public const string AvatarPathPropertyName = "AvatarPath";

        private const string AccountTitle = "Account";
        private const string DefaultAvatarImage = "ic_account.png";
        private const string DisconnectAlertTitle = "Disconnetti";
        private const string DisconnectAlertText = "Vuoi disconnettere il tuo account da questo dispositivo?";
        private const string DownloadCompletedTitle = "Quiz personalizzati";
        private const string DownloadCompletedText = "I quiz personalizzati della tua autoscuola sono stati scaricati.";
        private const string SyncCompletedTitle = "Sincronizza risultati";
        private const string SyncCompletedText = "I tuoi risultati sono stati sincronizzati con l'autoscuola.";
        private const string SyncIncompleteText = "Alcuni quiz non sono stati inviati, riprova più tardi.";
        private const string NoCameraText = "Questo dispositivo non ha una fotocamera.";
        private const string AvatarCameraDirectory = "Avatar";
        private const string AvatarCameraName = "avatar_camera.jpg";
        private const int AvatarCompressionQuality = 92;

        /// <summary>
        /// Starts empty and is filled by ShowAvatar in the constructor, so a binding never sees
        /// null.
        /// </summary>
        private string _avatarPath = string.Empty;
        /// <summary>
        /// Blocks a second picker while one is already open. It is kept apart from IsBusy, so
        /// picking an avatar neither blocks nor is blocked by the other commands.
        /// </summary>
        private bool _isPicking;

        private Command _disconnectAccountCommand;
        private Command _openCodeSettingsCommand;
        private Command _downloadCustomSheetCommand;
        private Command _syncSheetSettingsCommand;
        private Command _openBadgePageCommand;
        private Command _invokeLibrary;
        private Command _invokeCamera;
        private Command _resetAvatarCommand;

        /// <summary>
        /// SettingsService is assigned before ShowAvatar because ShowAvatar reads the stored avatar
        /// through it.
        /// </summary>
        public AccountSettingsViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            Title = AccountTitle;
            ShowAvatar();
        }

        /// <summary>
        /// Set while the picker of a new avatar is open, so leaving the page for it keeps the edit
        /// mode.
        /// </summary>
        public bool IsEditNewImage { get; set; }

        public string AvatarPath
        {
            get => _avatarPath;
            set => SetProperty(ref _avatarPath, value, AvatarPathPropertyName);
        }

        /// <summary>
        /// Each command is created on first access and cached, so every binding that reads it gets
        /// the same instance.
        /// </summary>
        public Command DisconnectAccountCommand
        {
            get { return _disconnectAccountCommand ?? (_disconnectAccountCommand = new Command(async () => await ExecuteDisconnectAccountCommand())); }
        }

        public Command OpenCodeSettingsCommand
        {
            get { return _openCodeSettingsCommand ?? (_openCodeSettingsCommand = new Command(async () => await ExecuteOpenCodeSettingsCommand())); }
        }

        public Command DownloadCustomSheetCommand
        {
            get { return _downloadCustomSheetCommand ?? (_downloadCustomSheetCommand = new Command(async () => await ExecuteDownloadCustomSheetCommand())); }
        }

        public Command SyncSheetSettingsCommand
        {
            get { return _syncSheetSettingsCommand ?? (_syncSheetSettingsCommand = new Command(async () => await ExecuteSyncSheetSettingsCommand())); }
        }

        public Command OpenBadgePageCommand
        {
            get { return _openBadgePageCommand ?? (_openBadgePageCommand = new Command(async () => await Navigation.PushAsync(new BadgePage()))); }
        }

        public Command InvokeLibrary
        {
            get { return _invokeLibrary ?? (_invokeLibrary = new Command(() => PickAvatar(false))); }
        }

        public Command InvokeCamera
        {
            get { return _invokeCamera ?? (_invokeCamera = new Command(() => PickAvatar(true))); }
        }

        public Command ResetAvatarCommand
        {
            get { return _resetAvatarCommand ?? (_resetAvatarCommand = new Command(ExecuteResetAvatarCommand)); }
        }

        /// <summary>
        /// If nothing is stored, for example after a reset or on first use, the platform path of
        /// the default icon is shown. Otherwise the stored path is shown as it is.
        /// </summary>
        private void ShowAvatar()
        {
            var avatar = SettingsService.GetString(LocalSettingsService.Avatar);
            AvatarPath = string.IsNullOrEmpty(avatar) ? (string)MediaService.ResolveOSImagePath(DefaultAvatarImage) : avatar;
        }

        private void ExecuteResetAvatarCommand()
        {
            // ShowAvatar then reads the stored avatar again, so the image shown follows whatever
            // the avatar service stored for the empty value.
            DependencyService.Get<Avatar.IAvatarService>().SetAvatar(string.Empty);
            ShowAvatar();
        }

        /// <summary>
        /// Logs out of this device after a confirmation: local data is reset and the login screen
        /// comes back.
        /// </summary>
        protected async Task ExecuteDisconnectAccountCommand()
        {
            if (IsBusy)
                return;
            // The confirmation comes before IsBusy is set, so a "No" leaves the page untouched.
            if (!await Application.Current.MainPage.DisplayAlert(DisconnectAlertTitle, DisconnectAlertText, Util.Strings.Yes, Util.Strings.No))
                return;
            try
            {
                IsBusy = true;
                // Passing true also drops the sheets stored locally for the active code. ResetApp
                // clears the stored candidate and sets App.Candidate to null.
                await ResetApp(App.Candidate, true);
                // Replacing MainPage throws away the whole navigation stack, so the learner cannot
                // go back into the account. If ResetApp throws, this line is skipped and the error
                // alert shows instead.
                Application.Current.MainPage = new SNavigationPage(new LoginPage());
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task ExecuteOpenCodeSettingsCommand()
        {
            if (IsBusy)
                return;
            try
            {
                // The busy flag only covers the push. The finally clears it even if the push
                // throws, because there is no catch here.
                IsBusy = true;
                await Navigation.PushAsync(new CodeSettingsPage());
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The sheets the school made for the learner (UpdSchede2 with code 0) join their groups in
        /// the quiz books.
        /// </summary>
        protected async Task ExecuteDownloadCustomSheetCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var candidate = App.Candidate;
                await new SheetsService(App.Database, App.MobileMgrManager).UpdateCustomSheets(candidate, CrossDeviceInfo.Current.AppVersion);
                // The book info is reset before it is loaded again, so the quiz books list the
                // custom sheets just downloaded.
                App.BookInfo.Reset();
                await App.BookInfo.Load(candidate);
                await Application.Current.MainPage.DisplayAlert(DownloadCompletedTitle, DownloadCompletedText, Util.Strings.Ok);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends the done sheets the server has not got yet (SaveSchede2), then takes the server's
        /// marks of the code (done and enabled sheets, also from other devices) with a new login.
        /// </summary>
        protected async Task ExecuteSyncSheetSettingsCommand()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var candidate = App.Candidate;
                var sheetsService = new SheetsService(App.Database, App.MobileMgrManager);

                // Only the sheets of the active code are read. A null result is treated as an
                // empty list on the next line.
                var sheets = await new SchedaRepository(App.Database).GetListFromCodeAsync(candidate.CodiceAttivo.IdCodice);
                // A sheet that is done (Fatta > 0) but not yet saved (Salvata == 0) is the one to
                // send. The list is materialized, so the check after the sync reads these same
                // objects.
                var unsaved = (sheets ?? Enumerable.Empty<Model.Entities.Scheda>()).Where(scheda => scheda.Fatta > 0 && scheda.Salvata == 0).ToList();
                foreach (var scheda in unsaved)
                {
                    // Sheets are sent one at a time, in list order. An exception stops the loop
                    // and skips the login and the sync below.
                    await sheetsService.SaveSchedaRemote(scheda);
                }

                // The new login comes after the sends, so the marks read back from the server
                // include the sheets just sent.
                await CandidateStarter.Login(candidate, candidate.CodiceAttivo, SettingsService);
                await sheetsService.SyncSheets(candidate);
                App.BookInfo.Reset();
                await App.BookInfo.Load(candidate);

                // This checks the same objects after the sends. For example, with three unsaved
                // sheets of which two end with Salvata == 1, the retry text is shown. With no
                // unsaved sheets, All on an empty list is true and the completed text is shown.
                var allSent = unsaved.All(scheda => scheda.Salvata == 1);
                await Application.Current.MainPage.DisplayAlert(SyncCompletedTitle, allSent ? SyncCompletedText : SyncIncompleteText, Util.Strings.Ok);
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A new avatar from the camera or the gallery: the picture goes to the crop page, which
        /// saves it through the avatar service and refreshes the avatar shown here.
        /// </summary>
        private async void PickAvatar(bool fromCamera)
        {
            // A second tap while a picker or the crop page push is in progress is ignored.
            if (_isPicking)
                return;
            try
            {
                _isPicking = true;
                // Leaving the page for the permission screen or the crop page keeps the edit mode.
                IsEditNewImage = true;
                if (fromCamera)
                {
                    // CheckPermission asks the system first when the permission is not granted.
                    // Any answer other than Granted stops here, and the finally clears _isPicking.
                    if (await CheckPermission(Permission.Camera) != PermissionStatus.Granted)
                        return;
                }
                else
                {
                    var permissionPage = new StorageSinglePermission(Navigation);
                    if (await permissionPage.IsGranted() != PermissionStatus.Granted)
                    {
                        // For the gallery, the storage permission page is shown modally and the
                        // pick stops. The learner has to tap again once it is granted.
                        await Navigation.PushModalAsync(permissionPage);
                        return;
                    }
                }

                var multimedia = DependencyService.Get<IMultimedia>();
                // The media service is initialized before the camera check and the picker calls.
                await multimedia.Init();
                SMediaFile file;
                if (fromCamera)
                {
                    // Checked only for the camera path, since a device without a camera can still
                    // pick from the gallery.
                    if (!multimedia.CameraSupported())
                    {
                        DisplayErrorAlert(NoCameraText);
                        return;
                    }
                    // The front camera is the default. Medium size and quality 92 keep the picture
                    // small before cropping.
                    file = await multimedia.TakePhotoAsync(new SMultimediaCameraOptions
                    {
                        DefaultCamera = SCameraDevice.Front,
                        PhotoSize = SPhotoSize.Medium,
                        CompressionQuality = AvatarCompressionQuality,
                        Directory = AvatarCameraDirectory,
                        Name = AvatarCameraName
                    });
                }
                else
                {
                    file = await multimedia.PickPhotoAsync(new SMultimediaPickOptions
                    {
                        PhotoSize = SPhotoSize.Medium,
                        CompressionQuality = AvatarCompressionQuality
                    });
                }

                // No file: the user closed the camera or the gallery.
                if (file == null)
                    return;

                // The bytes are copied into memory inside the using blocks, so the file and its
                // stream are disposed before the file at file.Path is deleted.
                byte[] picture;
                using (file)
                using (var stream = file.GetStream())
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    picture = memory.ToArray();
                }
                // The crop page keeps the bytes: the picker's copy is not needed any more.
                File.Delete(file.Path);
                // Set again just before the crop page push, because leaving the page for it must
                // keep the edit mode.
                IsEditNewImage = true;
                // The crop page receives the bytes and the avatar service, and calls ShowAvatar
                // through RefreshAction to refresh the image on this page.
                await Navigation.PushAsync(new CropPage(picture, DependencyService.Get<IAvatarService>()) { RefreshAction = ShowAvatar });
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                // Cleared on every exit, early returns and errors included, so the next tap can
                // open a picker.
                _isPicking = false;
            }
        }
    }
}
