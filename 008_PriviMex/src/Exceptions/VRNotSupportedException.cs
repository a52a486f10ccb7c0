using System;

namespace PriviMex.Exceptions
{
    /// <summary>
    /// A VR video on a device without the sensors it needs.
    /// </summary>
    public class VRNotSupportedException : Exception
    {
        public VRNotSupportedException(string message) : base(message)
        {
        }
    }
}
