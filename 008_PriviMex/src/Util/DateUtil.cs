/*
 * Date helpers: Italian three-letter month names, zero-padding to two digits, and correcting a
 * device time by how far the device clock differs from a UTC reference.
 */
using System;

namespace PriviMex.Util
{
    public class DateUtil
    {
        /// <summary>
        /// Months outside 1 to 12 return "Err".
        /// </summary>
        public static string ToMonthString(int month)
        {
            if (month == 1) return "Gen";
            if (month == 2) return "Feb";
            if (month == 3) return "Mar";
            if (month == 4) return "Apr";
            if (month == 5) return "Mag";
            if (month == 6) return "Giu";
            if (month == 7) return "Lug";
            if (month == 8) return "Ago";
            if (month == 9) return "Set";
            if (month == 10) return "Ott";
            if (month == 11) return "Nov";
            if (month == 12) return "Dic";
            return "Err";
        }

        public static string AdjustMinutesAndHours(int value)
        {
            // Single digits get a leading zero, so 5 becomes "05" and 12 stays "12".
            if (value < 10) return "0" + value.ToString();
            return value.ToString();
        }

        public static double DeltaLocalSecondsFromHttpDateTime(DateTime UTCRequestDateTime)
        {
            // The result is positive when the device clock is ahead of the reference time.
            var deltaTime = DateTime.UtcNow - UTCRequestDateTime;
            return deltaTime.TotalSeconds;
        }

        public static DateTime ReturnCorrectTimeFromDeltaTime(DateTime deviceDateTime, double deltaTime)
        {
            // The delta is truncated to whole seconds before it is subtracted: 12.7 becomes 12,
            // moving the time back 12 s, and -3.9 becomes -3, moving it forward 3 s.
            long seconds = (long)deltaTime;
            if (seconds == 0)
            {
                return deviceDateTime;
            }
            else if (seconds > 0)
            {
                return deviceDateTime.AddSeconds(-seconds);
            }
            return deviceDateTime.AddSeconds(-seconds);
        }
    }
}
