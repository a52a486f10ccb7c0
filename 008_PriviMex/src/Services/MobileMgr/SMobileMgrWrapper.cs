/*
 * Holds the token constant that the managers import statically and pass as the first argument of
 * each service call.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SMobileMgrWrapper
    {
        public const string _token = "YOUR_SERVICE_TOKEN";
    }
}
