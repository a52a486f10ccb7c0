/*
 * Pairs a token string with a seconds offset between server and device time, both set only through
 * the constructor.
 */
namespace PriviMex.Services
{
    public class STokenInfo
    {
        public string Token { get; private set; } = string.Empty;
        public double DeltaSecoondsWithDeviceTime { get; private set; }

        public STokenInfo() { }

        public STokenInfo(string token, double deltaSecoondsWithDeviceTime)
        {
            Token = token;
            DeltaSecoondsWithDeviceTime = deltaSecoondsWithDeviceTime;
        }
    }
}
