/*
 * Holds one reminder notification: its date-time, title, body and id. It is built either from an
 * AlarmTime placed on today's date or from an explicit date-time and id, and it derives a
 * notification id from the time.
 */
using System;
using Xamarin.Forms;

namespace PriviMex.Util.Alarm
{
    public class SAlarmManager
    {
        public DateTime DataOraPromemoria { get; private set; }
        public string Title { get; private set; }
        public int IdPromemoria { get; private set; }
        public string Body { get; set; }

        public int ReminderDelay { get; set; }

        public SAlarmManager(AlarmTime alarmTime, string title, string body)
        {
            // Combines today's date with the alarm's hours and minutes at second zero, so 20:30
            // becomes today at 20:30:00.
            this.DataOraPromemoria = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, alarmTime.Hours, alarmTime.Minutes, 0);
            this.Title = title;
            this.Body = body;
            this.IdPromemoria = 0;
        }

        public SAlarmManager(DateTime dataOraPromemoria, string title, string body, int idPromemoria)
        {
            this.IdPromemoria = idPromemoria;
            this.DataOraPromemoria = dataOraPromemoria;
            this.Title = title;
            this.Body = body;
        }

        public int GenerateNotificationID()
        {
            // The id comes from the reminder time in units of 1000 ticks (0.1 ms), cast to int,
            // plus ReminderDelay, so the same time with different delays gives different ids.
            return (int)(this.DataOraPromemoria.Ticks / 1000) + ReminderDelay;
        }
    }
}
