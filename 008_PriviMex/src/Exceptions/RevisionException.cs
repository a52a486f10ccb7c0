using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// An error-revision sheet that cannot be generated.
    /// </summary>
    public class RevisionException : Exception
    {
        public RevisionException(string message) : base(message)
        {
        }
    }
}
