using System;
using System.IO;
using Plugin.Permissions.Abstractions;
using PriviMex.Avatar;
using PriviMex.Media;
using PriviMex.Permissions;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// A new avatar from the camera or the gallery: the picture goes to the crop page, which
    /// saves it through the avatar service and refreshes the avatar shown here.
    /// </summary>
    public partial class AccountSettingsViewModel
    {
        private const string NoCameraText = "Questo dispositivo non ha una fotocamera.";
        private const string AvatarCameraDirectory = "Avatar";
        private const string AvatarCameraName = "avatar_camera.jpg";
        private const int AvatarCompressionQuality = 92;

        private bool _isPicking;

        async partial void PickAvatar(bool fromCamera)
        {
            if (_isPicking)
                return;
            try
            {
                _isPicking = true;
                // Leaving the page for the permission screen or the crop page keeps the edit mode.
                IsEditNewImage = true;
                if (fromCamera)
                {
                    if (await CheckPermission(Permission.Camera) != PermissionStatus.Granted)
                        return;
                }
                else
                {
                    var permissionPage = new StorageSinglePermission(Navigation);
                    if (await permissionPage.IsGranted() != PermissionStatus.Granted)
                    {
                        await Navigation.PushModalAsync(permissionPage);
                        return;
                    }
                }

                var multimedia = DependencyService.Get<IMultimedia>();
                await multimedia.Init();
                SMediaFile file;
                if (fromCamera)
                {
                    if (!multimedia.CameraSupported())
                    {
                        DisplayErrorAlert(NoCameraText);
                        return;
                    }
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
                IsEditNewImage = true;
                await Navigation.PushAsync(new CropPage(picture, DependencyService.Get<IAvatarService>()) { RefreshAction = ShowAvatar });
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                _isPicking = false;
            }
        }
    }
}
