/*
 * Picks the server base address. Android API level 23 and above get the HTTPS form of the host,
 * and lower levels get the HTTP form of the same host.
 */
using Xamarin.Forms;

namespace PriviMex.Util
{
    public class BaseUri
    {
        private static string GetBaseUriForAndroid()
        {
			if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
			{
				return BaseUri.GetBaseUriForHTTPS();
			}
            return BaseUri.GetBaseUriForHTTP();
        }

		private static string GetBaseUriForHTTPS()
        {
            return "https://mobilemgr.quizserver.example";
        }

        private static string GetBaseUriForHTTP()
        {
            return "http://mobilemgr.quizserver.example";
        }

        /// <summary>
        /// Always goes through the Android version check, so it needs the Android runtime.
        /// </summary>
        public static string GetBaseUri()
        {
            return BaseUri.GetBaseUriForAndroid();
        }
    }
}
