using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// A registration code that is malformed or refused; the message is shown to the user.
    /// </summary>
    public class RegistrationCodeException : Exception
    {
        public RegistrationCodeException(string message) : base(message)
        {
        }
    }
}
