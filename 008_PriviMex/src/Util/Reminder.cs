/*
 * Picks a random quiz reminder for a user, never the same text as the one passed in.
 */
using System;

namespace PriviMex.Util
{
    public class Reminder
    {

        public static string NewReminder(String username, string currentReminder)
        {
            String notification1 = "Ciao " + username + ", facciamo un quiz? \ud83d\ude00";
            String notification2 = "È ora di esercitarsi " + username + ", la costanza premia \ud83d\ude0e";
            String notification3 = "Pronto per conquistare la prossima cintura " + username + "? Allora iniziamo con i quiz.";
            String notification4 = "Non rimandare a domani ciò che si può studiare oggi, pensa all’esame! \ud83d\udcaa";
            String notification5 = "Conquista una \ud83c\udfc5 facendo i quiz correttamente e dillo ai tuoi amici!";

            string[] RemindersString = { notification1, notification2, notification3, notification4, notification5 };

            // A new Random is created on each call. The loop ends because the five texts all
            // differ, so at most one can equal currentReminder. If none does, the first pick is
            // returned.
            Random random = new Random();
            string reminder = string.Empty;
            do
            {
                int number = random.Next(0, RemindersString.Length);
                reminder = RemindersString[number];

            } while (reminder.Equals(currentReminder));

            return reminder;
        }
    }
}
