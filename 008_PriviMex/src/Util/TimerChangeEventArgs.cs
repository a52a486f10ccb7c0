/*
 * Event data carrying a timer's visibility flag and its new text value.
 */
using System;

namespace PriviMex.Util
{
    public class TimerChangeEventArgs : EventArgs
    {
        public bool IsVisible { get; set; }
        public string NewValue { get; set; }
    }
}
