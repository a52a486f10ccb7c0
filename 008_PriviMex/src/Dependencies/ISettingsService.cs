/*
 * Contract for opening the device's location settings screen from shared code.
 */
using Android.OS;

namespace PriviMex.Dependencies
{
    public interface ISettingsService
    {
        void OpenLocationSettings();
    }
}
