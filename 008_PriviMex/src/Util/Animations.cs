/*
 * Reports whether the platform's IDeviceInfo service says animations are enabled on the device.
 */
using PriviMex.Dependencies;
using Xamarin.Forms;

namespace PriviMex.Util
{
    public class Animations
    {
        public static bool Enabled() 
		{
            var deviceInfoService = DependencyService.Get<IDeviceInfo>();
            return deviceInfoService.AnimationsEnabled();
		}
    }
}
