/*
 * Contract for opening the app marketplace, with a flag selecting deep-link mode.
 */
using Android.OS;

namespace PriviMex.Dependencies
{
    public interface IInvokeMarket
    {
        void InvokeMarketPlace(bool deepLink);
    }
}
