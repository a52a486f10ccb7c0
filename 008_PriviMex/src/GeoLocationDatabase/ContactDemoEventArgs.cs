using System;

namespace PriviMex.GeoLocationDatabase
{
    /// <summary>
    /// The demo contact found for this app: the id of the interested school, 0 when none.
    /// </summary>
    public class ContactDemoEventArgs : EventArgs
    {
        public long ContactDemoId { get; }

        public ContactDemoEventArgs(long contactDemoId)
        {
            ContactDemoId = contactDemoId;
        }
    }
}
