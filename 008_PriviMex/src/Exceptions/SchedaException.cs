using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// A sheet that cannot be found or loaded.
    /// </summary>
    public class SchedaException : Exception
    {
        public SchedaException(string message) : base(message)
        {
        }
    }
}
