/*
 * Client platform codes numbered 0 to 5, with the Android and iOS entries split into quiz and
 * messenger apps.
 */
namespace PriviMex.WebSocketClient
{
    public enum MobileOS : int
    {
        AndroidFlex = 0,
        iOSQuizApp = 1,
        iOSMessenger = 2,
        AndroidQuizApp = 3,
        AndroidMessenger = 4,
        WindowsPhone = 5
    }
}
