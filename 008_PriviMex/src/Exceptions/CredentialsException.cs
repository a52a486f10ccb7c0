using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// Login or sign-up input that fails a check; the message is shown to the user.
    /// </summary>
    public class CredentialsException : Exception
    {
        public CredentialsException(string message) : base(message)
        {
        }
    }
}
