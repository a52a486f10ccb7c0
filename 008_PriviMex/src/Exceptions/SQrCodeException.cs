using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// A scanned QR code that is not recognised or not valid.
    /// </summary>
    public class SQrCodeException : Exception
    {
        public SQrCodeException(string message) : base(message)
        {
        }
    }
}
