using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// A manual page that is not available.
    /// </summary>
    public class ManualException : Exception
    {
        public ManualException(string message) : base(message)
        {
        }
    }
}
