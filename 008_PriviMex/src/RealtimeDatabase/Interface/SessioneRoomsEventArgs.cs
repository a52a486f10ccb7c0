/*
 * Carries a list of AulaRoom objects to event handlers.
 */
using PriviMex.RealtimeDatabase.Model;
using PriviMex.Util;
using System;
using System.Collections.Generic;

namespace PriviMex.RealtimeDatabase.Interface
{
    public class SessioneRoomsEventArgs : EventArgs
    {
        public List<AulaRoom> Rooms { get; } = new List<AulaRoom>();

        public SessioneRoomsEventArgs(List<AulaRoom> rooms)
        {
            // The constructor replaces the initial empty list, so passing null leaves Rooms null,
            // and IsEmpty then throws.
            Rooms = rooms;
        }

        internal bool IsEmpty()
        {
            return Rooms.Count == 0;
        }
    }
}
