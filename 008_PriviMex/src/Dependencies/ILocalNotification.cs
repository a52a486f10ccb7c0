/*
 * Contract for local notifications built from an SAlarmManager. BuildNotification also takes a
 * postpone flag, reminders are cancelled one at a time by id, and other calls cancel everything or
 * reset pending notifications.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Media;
using Android.Graphics;
using PriviMex.Util.Alarm;

namespace PriviMex.Dependencies
{
    public interface ILocalNotification
    {
        void CancelAll();

        void BuildNotification(SAlarmManager alarmManager, bool postpone);

        void BuildAgendaNotification(SAlarmManager alarmManager);

        void CancelReminder(int idPromemoria);

        void ResetPendingNotification();
    }
}
