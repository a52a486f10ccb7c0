/*
 * Reads hours from characters 0–1 and minutes from characters 3–4 of a time string, and falls back
 * to 20:30 when the string is null, empty, too short or not numeric.
 */
using System;

namespace PriviMex.Util.Alarm
{
    public class AlarmTime
    {
        public int Hours { get; private set; }
        public int Minutes { get; private set; }

        public AlarmTime(string date)
        {
            try
            {
                if (string.IsNullOrEmpty(date))
                {
                    this.Hours = 20;
                    this.Minutes = 30;
                    return;
                }
                // The character at index 2 is skipped whatever it holds, so "07:45" and "07.45"
                // both give 7 and 45.
                this.Hours = Int32.Parse(date.Substring(0, 2));
                this.Minutes = Int32.Parse(date.Substring(3, 2));
            }
            catch
            {
                this.Hours = 20;
                this.Minutes = 30;
            }
        }
    }
}
