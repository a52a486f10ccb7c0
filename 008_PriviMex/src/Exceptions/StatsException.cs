using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// Statistics that are not available.
    /// </summary>
    public class StatsException : Exception
    {
        public StatsException(string message) : base(message)
        {
        }
    }
}
