using System;
using Android.App;
using PriviMex.Droid.Notifications.DravofenNotification;
using PriviMex.Droid.Notifications.LocalNotifications;
using PriviMex.Notifications.DravofenNotification;
using PriviMex.Util.Alarm;
using Xamarin.Forms;
using Xunit;
using static PriviMex.Tests.AccountFixture;

namespace PriviMex.Tests
{
    /// <summary>
    /// A tapped notification the app starts from reaches the menu and opens its page.
    /// </summary>
    [Collection("App statics")]
    public class NotificationTests : IClassFixture<AccountFixture>
    {
        private readonly AccountFixture _f;

        public NotificationTests(AccountFixture f)
        {
            _f = f;
            _f.ResetApp();
            typeof(App).GetProperty(nameof(App.NotificationManager)).SetValue(null, new SNotificationManager());
        }

        [Fact]
        public void Lesson_reminder_tapped_before_sign_in_opens_the_agenda_once_the_menu_shows()
        {
            OnScreen(() => new ContentPage(), () =>
            {
                // A lesson in half an hour: its reminder an hour before is due at once.
                new LocalNotificationsImplementation().BuildAgendaNotification(new SAlarmManager(DateTime.Now.AddMinutes(30), "Agenda", string.Empty, 4711));
                AlarmManager.FireDue(DateTime.Now);
                var reminder = Assert.Single(NotificationManager.Shown, n => n.Key == 471100000).Value;
                Assert.StartsWith("Ti ricordiamo la guida di oggi", reminder.Text);
                // A lesson on 1 January, booked in the year before: the day-before reminder is set too.
                var newYear = new DateTime(DateTime.Now.Year + 1, 1, 1, 10, 0, 0);
                new LocalNotificationsImplementation().BuildAgendaNotification(new SAlarmManager(newYear, "Agenda", string.Empty, 4712));
                Assert.Contains(AlarmManager.Scheduled, a => Math.Abs((a.TriggerAt - newYear.AddDays(-1)).TotalMinutes) < 1);

                Assert.Equal(ENotificationType.AGENDA_GUIDE, new DravofenNotificationHandler().OnOpened(reminder.ContentIntent.Intent));
                LogIn(_f.NewAccount(1));
                var screen = Until(null, "AgendaPage");
                Assert.Contains("(1) Home*", screen);
                Assert.Equal(ENotificationType.NONE, App.NotificationManager.CurrentNotificationType);
            });
        }
    }
}
