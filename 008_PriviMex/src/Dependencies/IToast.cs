/*
 * Contract for showing a message as a long or a short toast alert.
 */
using Android.OS;

namespace PriviMex.Dependencies
{
    public interface IToast
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }
}
