/*
 * Event data that carries one settable boolean, Running, to event handlers.
 */
using System;

namespace PriviMex.Model.Entities.Sheet
{
    public class CorrectionEventArgs : EventArgs
    {
        public bool Running { get; set; }
    }
}
