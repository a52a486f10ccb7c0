/*
 * Photo contract: picking or taking a photo returns an SMediaFile configured by an options object,
 * with size and camera enums and a camera-support check.
 */
using System.Threading.Tasks;

namespace PriviMex.Media
{
    public enum SPhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public enum SCameraDevice
    {
        Rear,
        Front
    }
    public interface IMultimedia
    {
        Task Init();
        Task<SMediaFile> PickPhotoAsync(SMultimediaPickOptions options);
        Task<SMediaFile> TakePhotoAsync(SMultimediaCameraOptions options);
        bool CameraSupported();
    }
}
