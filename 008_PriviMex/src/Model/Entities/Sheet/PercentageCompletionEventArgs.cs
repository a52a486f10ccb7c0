/*
 * Event data that carries one settable float, NewValue, to event handlers.
 */
using System;

namespace PriviMex.Model.Entities.Sheet
{
    public class PercentageCompletionEventArgs : EventArgs
    {
        public float NewValue { get; set; }
    }
}
