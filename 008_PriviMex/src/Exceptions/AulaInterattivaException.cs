using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// An interactive-classroom feature that this app version cannot use.
    /// </summary>
    public class AulaInterattivaException : Exception
    {
        public AulaInterattivaException(string message) : base(message)
        {
        }
    }
}
