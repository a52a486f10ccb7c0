/*
 * Filters a list of AulaRoom down to the valid rooms and finds the first one that can be joined at
 * the corrected current time. The rooms are kept in ListaAulaRoom, not in the inherited list.
 */
using System.Collections.Generic;

namespace PriviMex.Util
{
    public class SAulaRoomList : List<AulaRoom>
    {
        public List<AulaRoom> ListaAulaRoom { get; private set; }

        public SAulaRoomList(List<AulaRoom> aulaRoom)
        {
            if (this.ListaAulaRoom == null)
            {
                this.ListaAulaRoom = new List<AulaRoom>();
            }

            foreach (AulaRoom item in aulaRoom)
            {
                // Rooms that JSON parsing flagged invalid are dropped here, so the lookups below
                // never see them.
                if (item.IsValid)
                {
                    this.ListaAulaRoom.Add(item);
                }
            }
        }

        //  CONNESSIONE AUTOMATICA AD AULA INTERATTIVA
        internal AulaRoom ConnectToMeetingStartedFromList(double deltaTime)
        {
            AulaRoom meet = null;
            foreach (AulaRoom item in this.ListaAulaRoom)
            {
                // Takes the first room in list order that is running and inside its join window,
                // or null when none matches.
                if (item.IsStarted() && item.IsInRange(deltaTime))
                {
                    meet = item;
                    break;
                }
            }
            return meet;
        }

        internal AulaRoom ConnectToMeetingNotStartedFromList(double deltaTime)
        {
            AulaRoom meet = null;
            foreach (AulaRoom item in this.ListaAulaRoom)
            {
                // This match is broader: any room that is not terminated, including one not yet
                // started, qualifies when inside its join window. The first match wins, and the
                // result is null when none matches.
                if (!item.IsTerminated() && item.IsInRange(deltaTime))
                {
                    meet = item;
                    break;
                }
            }
            return meet;
        }
    }
}
