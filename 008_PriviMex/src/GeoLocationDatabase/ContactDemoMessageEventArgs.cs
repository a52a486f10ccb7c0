using System;
using PriviMex.ContactDemo.Chat;

namespace PriviMex.GeoLocationDatabase
{
    /// <summary>
    /// A chat message of the demo contact, sent or received.
    /// </summary>
    public class ContactDemoMessageEventArgs : EventArgs
    {
        public SContactDemoMessage Message { get; }

        public ContactDemoMessageEventArgs(SContactDemoMessage message)
        {
            Message = message;
        }
    }
}
