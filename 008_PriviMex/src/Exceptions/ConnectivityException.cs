using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// The server could not be reached or answered with an error.
    /// </summary>
    public class ConnectivityException : Exception
    {
        public ConnectivityException()
        {
        }
    }
}
