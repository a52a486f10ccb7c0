/*
 * Internal contract for device checks: animations, notification permission asynchronously, and
 * Play Services availability.
 */
using System.Threading.Tasks;

namespace PriviMex.Dependencies
{
    interface IDeviceInfo
    {
        bool AnimationsEnabled();
        Task<bool> NotificationsEnabled();
        bool checkPlayServices();
    }

}
