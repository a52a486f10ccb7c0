/*
 * Kinds of QR code, numbered from 0, with Unknown as the last value, 5.
 */
namespace PriviMex.Util.QrCode
{
    public enum EQrCodeType : int
    {
        Aula = 0,
        Video = 1,
        Vr = 2,
        WebView = 3,
        Auth = 4,
        Unknown = 5
    }
}
