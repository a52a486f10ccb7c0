/*
 * Event data that carries one settable EIndexRisposta value, Index, to handlers.
 */
using System;

namespace PriviMex.Model.Entities.Sheet
{
    public class RemarksEventArgs : EventArgs
    {
        public EIndexRisposta Index { get; set; }
    }
}
