/*
 * Event argument carriers for session events: one wraps a Sessione, the other reports whether a
 * session exists along with its AulaRoom, and both set their read-only properties once in the
 * constructor.
 */
using System;
using PriviMex.RealtimeDatabase.Model;
using PriviMex.Util;

namespace PriviMex.RealtimeDatabase.Interface
{
    public class SessioneEventArgs : EventArgs
    {
        public Sessione Session { get; }

        public SessioneEventArgs(Sessione session)
        {
            Session = session;
        }
    }

    public class SessioneExistsEventArgs : EventArgs
    {
        public bool Exists { get; }
        public AulaRoom Room { get; }

        public SessioneExistsEventArgs(bool exists, AulaRoom room)
        {
            Exists = exists;
            Room = room;
        }
    }
}
