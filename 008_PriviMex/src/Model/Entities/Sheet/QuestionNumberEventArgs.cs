/*
 * Event data that carries one settable integer, NewValue, to event handlers.
 */
using System;

namespace PriviMex.Model.Entities.Sheet
{
    public class QuestionNumberEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }
}
