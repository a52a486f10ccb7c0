/*
 * Schedules, posts and cancels the app's local notifications on Android through AlarmManager.
 * Shared code calls LocalNotificationsImplementation, which hands scheduling to SAlarmBuilder.
 * SAlarmBuilder builds the finished Notification and, from Android O, its NotificationChannel,
 * packs both into an Intent for one of two broadcast receivers, and registers that intent with
 * AlarmManager under a request code. When the alarm fires, the receiver creates the channel and
 * posts the parcelled notification under the id carried in the intent. After a reboot,
 * AlarmBootReceiver rebuilds the daily quiz reminder from saved settings, through AlarmService
 * before Android O and through ReminderJobService from O on. Cancelling an alarm needs the same
 * receiver class and request code that scheduling used.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Java.Lang;
using Java.Util;
using PriviMex.Dependencies;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Util.Alarm;
using System;
using System.Threading.Tasks;
using Application = Android.App.Application;
using Class = Java.Lang.Class;

[assembly: Xamarin.Forms.Dependency(typeof(PriviMex.Droid.Notifications.LocalNotifications.LocalNotificationsImplementation))]
namespace PriviMex.Droid.Notifications.LocalNotifications
{
    /// <summary>
    /// Registered with the Xamarin.Forms DependencyService by the assembly attribute above, so
    /// shared code reaches it through ILocalNotification.
    /// </summary>
    public class LocalNotificationsImplementation : ILocalNotification
    {
        private static ILocalSettingsService _settingsService;
        /// <summary>
        /// Created on first use and then shared by AlarmService and ReminderJobService, which run
        /// outside any page and read AlarmEnabled, AlarmValue and CurrentReminderText through it.
        /// </summary>
        public static ILocalSettingsService SettingsService { get => _settingsService = _settingsService ?? new LocalSettingsService(); }

        //Notifications tutorial https://docs.microsoft.com/it-it/xamarin/android/app-fundamentals/alarmmanager
        //alarmmanager is the scheduler, sends an intent at the appropiate time it sends the intent to the BroadcastReceiver class,
        //the job of the broadcast receiver is to create the notification and send it to android

        AlarmManager alarmManager = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
        /// <summary>
        /// Quiz reminders use the first channel and lesson reminders the second; SAlarmBuilder
        /// holds its own copies of the same strings.
        /// </summary>
        private const string REMINDER_CHANNEL = "reminder.quizapp";
        private const string AGENDA_GUIDE_CHANNEL = "agendaguide.quizapp";
        /// <summary>
        /// Preference key for a space-separated list of lesson ids whose alarms are pending, for
        /// example "12 34".
        /// </summary>
        private const string AGENDA_REMINDER_IDS = "AgendaReminderIds";
        private string chanName = "PriviMex";

        /// <summary>
        /// Cancels one scheduled alarm. The value Config.QUIZ_REMINDER selects the daily quiz
        /// reminder, and any other value is taken as a lesson request code. The day-before alarm of
        /// lesson 7 is cancelled with 7, and its hour-before alarm only with 7 times
        /// Config.CONSTANT_FOR_SECOND_REMINDER.
        /// </summary>
        public void CancelReminder(int idPromemoria)
        {
            Intent intent;
            if (idPromemoria == Config.QUIZ_REMINDER)
            {
                intent = new Intent(Application.Context, typeof(AlarmNotificationBroadcastReceiver));
                intent.PutExtra(AlarmNotificationBroadcastReceiver.NOTIFICATION_ID, Config.QUIZ_REMINDER);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    intent.PutExtra(AlarmNotificationBroadcastReceiver.CHANNEL, BuildNotificationChannel(REMINDER_CHANNEL));
                }
            }
            else
            {
                intent = new Intent(Application.Context, typeof(AlarmAgendaGuideNotificationBroadcastReceiver));
                intent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.NOTIFICATION_ID, idPromemoria);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    intent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.CHANNEL, BuildNotificationChannel(AGENDA_GUIDE_CHANNEL));
                }
            }

            // The request code is what tells apart alarms aimed at the same receiver, so it has to
            // equal the code AddNewAlarm used; that is Config.QUIZ_REMINDER for a quiz reminder
            // whose IdPromemoria is 0.
            PendingIntent pendingIntent = idPromemoria == Config.QUIZ_REMINDER ? PendingIntent.GetBroadcast(Application.Context, Config.QUIZ_REMINDER, intent, PendingIntentFlags.UpdateCurrent)
                : PendingIntent.GetBroadcast(Application.Context, idPromemoria, intent, PendingIntentFlags.CancelCurrent);

            alarmManager.Cancel(pendingIntent);
        }

        /// <summary>
        /// NotificationChannel exists only from Android O, so each caller in this file builds one
        /// only behind an SdkInt check. The channel is parcelled into the alarm intent and
        /// registered by the receiver when the alarm fires.
        /// </summary>
        NotificationChannel BuildNotificationChannel(string ChannelID)
        {
            NotificationImportance importance = NotificationImportance.High;

            NotificationChannel ChannelNotification = new NotificationChannel(ChannelID, chanName, importance);
            ChannelNotification.EnableVibration(true);
            ChannelNotification.LockscreenVisibility = NotificationVisibility.Public;
            ChannelNotification.EnableLights(true);
            ChannelNotification.LightColor = (int)Color.White;

            return ChannelNotification;
        }

        /// <summary>
        /// Passing postpone as true moves the first trigger 24 hours past the stored time; see
        /// SAlarmBuilder.BuildAlarm.
        /// </summary>
        public void BuildNotification(SAlarmManager alarmManager, bool postpone)
        {
            SAlarmBuilder.BuildAlarm(alarmManager, postpone);
        }

        /// <summary>
        /// Chooses the small icon by Android version: one drawable below Lollipop and another from
        /// Lollipop on.
        /// </summary>
        private int GetNotificationIcon()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return Resource.Drawable.Icon;
            }
            else
            {
                return Resource.Drawable.icon_silue;
            }
        }

        public void CancelAll()
        {
            // Removes notifications already on screen only. Alarms stay registered and will still
            // post later.
            NotificationManagerCompat.From(Application.Context).CancelAll();
        }

        public void BuildAgendaNotification(SAlarmManager alarmManager)
        {
            // Example: with the preference holding "12 34", lesson 56 makes it "12 34 56";
            // starting from empty, " 56" is trimmed to "56". A lesson built twice is listed twice
            // and is cancelled twice, and cancelling an alarm that is already gone does nothing.
            SAlarmBuilder.BuildAgendaReminder(alarmManager);
            // The lesson's id is kept so the next rebuild can cancel its alarms.
            Xamarin.Essentials.Preferences.Set(AGENDA_REMINDER_IDS, (Xamarin.Essentials.Preferences.Get(AGENDA_REMINDER_IDS, string.Empty) + " " + alarmManager.IdPromemoria).Trim());
        }

        /// <summary>
        /// Cancels the reminders of every lesson built since the last reset, so a lesson the school
        /// moved or cancelled keeps no old alarm: the day-before alarm has the lesson's id, the
        /// hour-before one the id times 100000.
        /// </summary>
        public void ResetPendingNotification()
        {
            // Empty entries are dropped, so an empty or blank preference runs no loop. int.Parse
            // throws on an entry that is not a whole number.
            foreach (string id in Xamarin.Essentials.Preferences.Get(AGENDA_REMINDER_IDS, string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Both request codes mirror IdNotifica: the bare id belongs to the -24 hour alarm
                // and the multiplied id to the -1 hour alarm.
                CancelAgendaReminder(int.Parse(id));
                CancelAgendaReminder(int.Parse(id) * Config.CONSTANT_FOR_SECOND_REMINDER);
            }
            // Cleared only after the loop, so no id is forgotten before its alarms are cancelled.
            // An exception inside the loop leaves the list as it was.
            Xamarin.Essentials.Preferences.Set(AGENDA_REMINDER_IDS, string.Empty);
        }

        private void CancelAgendaReminder(int requestCode)
        {
            Intent intent = new Intent(Application.Context, typeof(AlarmAgendaGuideNotificationBroadcastReceiver));
            // The intent carries no extras, and extras play no part when alarms are matched, so
            // the receiver class and requestCode decide which lesson alarm is removed.
            alarmManager.Cancel(PendingIntent.GetBroadcast(Application.Context, requestCode, intent, PendingIntentFlags.CancelCurrent));
        }
    }

    /// <summary>
    /// Receives the daily quiz reminder alarm. Everything it shows comes from the intent, into
    /// which SAlarmBuilder.BuildIntent parcels the finished notification and, from Android O, its
    /// channel.
    /// </summary>
    [BroadcastReceiver(Enabled = true)]
    public class AlarmNotificationBroadcastReceiver : BroadcastReceiver
    {
        public static string NOTIFICATION_ID = "notificationId";
        public static string NOTIFICATION = "notification";
        public static string CHANNEL = "channel";

        public override void OnReceive(Context context, Intent intent)
        {
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            var notification = (Notification)intent.GetParcelableExtra(NOTIFICATION);
            // Falls back to Config.QUIZ_REMINDER when the extra is missing. Posting under one
            // fixed id replaces the previous day's reminder instead of adding another.
            var notificationId = intent.GetIntExtra(NOTIFICATION_ID, Config.QUIZ_REMINDER);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var ChannelNotification = (NotificationChannel)intent.GetParcelableExtra(CHANNEL);
                // From Android O the channel must exist before Notify; creating a channel whose id
                // already exists does not make a second one.
                notificationManager.CreateNotificationChannel(ChannelNotification);
            }
            notificationManager.Notify(notificationId, notification);
        }
    }

    /// <summary>
    /// Receives lesson reminders. The ids from IdNotifica keep a lesson's day-before and
    /// hour-before notices apart, while Notify with a repeated id replaces the earlier notice.
    /// </summary>
    [BroadcastReceiver(Enabled = true)]
    public class AlarmAgendaGuideNotificationBroadcastReceiver : BroadcastReceiver
    {
        public static string NOTIFICATION_ID = "notificationId";
        public static string NOTIFICATION = "notification";
        public static string CHANNEL = "channel";
        public static string AGENDAGUIDE = "guida";
        public static string USERID = "userId";

        public override void OnReceive(Context context, Intent intent)
        {
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            var notification = (Notification)intent.GetParcelableExtra(NOTIFICATION);
            // 69000 is only the fallback when the extra is missing; BuildIntent sets the extra for
            // every lesson alarm.
            var notificationId = intent.GetIntExtra(NOTIFICATION_ID, 69000);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var ChannelNotification = (NotificationChannel)intent.GetParcelableExtra(CHANNEL);
                notificationManager.CreateNotificationChannel(ChannelNotification);
            }
            notificationManager.Notify(notificationId, notification);
        }
    }

    /// <summary>
    /// Before Android O it runs once after boot. Alarms do not survive a reboot, so it registers
    /// the daily quiz reminder again.
    /// </summary>
    [Service(Name = "air.it.patente.quizapp.AlarmService")]
    public class AlarmService : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Rebuilt only when the setting is on. The stored AlarmValue is passed with postpone
            // false, so BuildAlarm still moves the reminder a day ahead if today's time has
            // passed.
            if (LocalNotificationsImplementation.SettingsService.GetBool("AlarmEnabled"))
            {
                // Any exception from reading settings or building the alarm is logged and dropped,
                // so it does not escape from the service.
                try
                {
                    SAlarmBuilder.BuildAlarm(new SAlarmManager(new AlarmTime((LocalNotificationsImplementation.SettingsService.GetString("AlarmValue"))), "DRAVOFEN QuizApp", LocalNotificationsImplementation.SettingsService.GetString("CurrentReminderText")), false);
                }
                catch
                {
                    Log.Info("PRIVIMEX", "Build alarm failed");
                }
            }
            // All work is done synchronously in OnCreate, so the service stops itself at once.
            StopSelf();
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }

    [BroadcastReceiver(Name = "air.it.patente.quizapp.AlarmBootReceiver", Enabled = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionBootCompleted })]
    public class AlarmBootReceiver : BroadcastReceiver
    {
        public Android.App.Job.JobScheduler jobScheduler;
        public Android.App.Job.JobInfo jobInfo;

        public override void OnReceive(Context context, Intent intent)
        {
            // From Android O, starting a background service from a broadcast is restricted, so the
            // rebuild is handed to JobScheduler instead.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // The action check guards only the service start; the O branch schedules the job
                // for any action that reaches this receiver.
                if (intent.Action.Equals(Android.Content.Intent.ActionBootCompleted))
                {
                    Intent serviceIntent = new Intent(context, typeof(AlarmService));
                    context.StartService(serviceIntent);
                }
            }
            else
            {
                AlarmJobSchedulerService.ScheduleJob(context);
            }
        }
    }

    public class AlarmJobSchedulerService
    {
        /// <summary>
        /// Schedules ReminderJobService under job id 69000. Scheduling again with the same id
        /// replaces the pending job rather than queuing a second one, and the loose network and
        /// charging constraints let it run soon after boot.
        /// </summary>
        public static void ScheduleJob(Context context)
        {
            var serviceComponent = new ComponentName(context, Java.Lang.Class.FromType(typeof(ReminderJobService)));
            var builder = new Android.App.Job.JobInfo.Builder(69000, serviceComponent);
            builder.SetRequiredNetworkType(Android.App.Job.NetworkType.Any);
            builder.SetRequiresCharging(false);

            var jobScheduler = (Android.App.Job.JobScheduler)context.GetSystemService("jobscheduler");
            jobScheduler.Schedule(builder.Build());
        }
    }

    [Service(Permission = "android.permission.BIND_JOB_SERVICE",
     Name = "air.it.patente.quizapp.ReminderJobService")]
    public class ReminderJobService : Android.App.Job.JobService
    {
        /// <summary>
        /// Returning true tells the system the work goes on in the Task.Run thread. JobFinished
        /// with false ends the job without asking for a reschedule.
        /// </summary>
        public override bool OnStartJob(Android.App.Job.JobParameters jobParams)
        {
            Task.Run(() =>
            {
                if (LocalNotificationsImplementation.SettingsService.GetBool("AlarmEnabled"))
                {
                    try
                    {
                        SAlarmBuilder.BuildAlarm(new SAlarmManager(new AlarmTime((LocalNotificationsImplementation.SettingsService.GetString("AlarmValue"))), "DRAVOFEN QuizApp", LocalNotificationsImplementation.SettingsService.GetString("CurrentReminderText")), false);
                    }
                    catch
                    {
                        Log.Info("PRIVIMEX", "Build alarm failed");
                    }
                }
                JobFinished(jobParams, false);
            });
            return true;
        }

        public override bool OnStopJob(Android.App.Job.JobParameters jobParams)
        {
            // False means a job the system stops early is not retried.
            return false;
        }
    }

    /// <summary>
    /// Builds notifications, channels and intents and registers them with AlarmManager. Every
    /// member is static and uses the application context, so services can use it without any page.
    /// </summary>
    public class SAlarmBuilder
    {
        private const string chanName = "PriviMex";
        private const string REMINDER_CHANNEL = "reminder.quizapp";
        private const string AGENDA_GUIDE_CHANNEL = "agendaguide.quizapp";

        private static int GetNotificationIcon()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return Resource.Drawable.Icon;
            }
            else
            {
                return Resource.Drawable.icon_silue;
            }
        }

        private static NotificationChannel BuildNotificationChannel(string ChannelID)
        {
            NotificationImportance importance = NotificationImportance.High;

            NotificationChannel ChannelNotification = new NotificationChannel(ChannelID, chanName, importance);
            ChannelNotification.EnableVibration(true);
            ChannelNotification.LockscreenVisibility = NotificationVisibility.Public;
            ChannelNotification.EnableLights(true);
            ChannelNotification.LightColor = (int)Color.White;

            return ChannelNotification;
        }

        /// <summary>
        /// Builds the notification when the alarm is scheduled, so its title and body are fixed at
        /// that moment, not when it fires. Tapping it opens MainActivity with the extra "guida" set
        /// for lesson reminders or "channel" set for quiz reminders.
        /// </summary>
        private static Notification BuildAlarmNotification(string channelNotification, SAlarmManager alarmManager)
        {
            Notification AlarmNotification;
            Intent mainIntent = new Intent(Application.Context, typeof(MainActivity));
            if (channelNotification == AGENDA_GUIDE_CHANNEL)
                mainIntent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.AGENDAGUIDE, "true");
            else
                mainIntent.PutExtra(AlarmNotificationBroadcastReceiver.CHANNEL, "true");

            // Lesson notifications use the lesson id as request code with UpdateCurrent, so both
            // notices of one lesson share a single tap intent. The quiz notification uses
            // Config.QUIZ_REMINDER.
            PendingIntent pendingIntent =
                channelNotification == AGENDA_GUIDE_CHANNEL ? PendingIntent.GetActivity(Application.Context, alarmManager.IdPromemoria, mainIntent, PendingIntentFlags.UpdateCurrent) 
                : PendingIntent.GetActivity(Application.Context, Config.QUIZ_REMINDER, mainIntent, PendingIntentFlags.CancelCurrent);

            // From Android O, sound, lights, vibration and importance come from the channel, so
            // only content and behaviour are set here.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                AlarmNotification = new Notification.Builder(Application.Context)
                    .SetContentTitle(alarmManager.Title)
                    .SetStyle(new Notification.BigTextStyle().BigText(alarmManager.Body))
                    .SetContentText(alarmManager.Body)
                    .SetSmallIcon(GetNotificationIcon())
                    .SetCategory(Notification.CategoryMessage)
                    .SetGroupSummary(false)
                    .SetAutoCancel(true)
                    .SetColor(22945)
                    .SetContentIntent(pendingIntent)
                    .SetChannelId(channelNotification)
                    .SetShowWhen(false)
                    .Build();
            }
            else
            {
                // Before O the notification carries these itself: the default sound, a white light
                // on for 1000 ms and off for 2000 ms, and high priority.
                int lightColor = (int)Color.Argb(255, 255, 255, 255);
                var sound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                var builder = new Notification.Builder(Application.Context)
                    .SetSound(sound)
                    .SetContentTitle(alarmManager.Title)
                    .SetContentText(alarmManager.Body)
                    .SetStyle(new Notification.BigTextStyle().BigText(alarmManager.Body))
                    .SetSmallIcon(GetNotificationIcon())
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent)
                    .SetLights(lightColor, 1000, 2000)
                    .SetShowWhen(false)
                    .SetPriority((int)NotificationPriority.High);
                
                // The category, group-summary and colour setters are applied only from Lollipop
                // on.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    builder.SetCategory(Notification.CategoryMessage)
                    .SetGroupSummary(false)
                    .SetColor(22945);
                }
                AlarmNotification = builder.Build();
            }
            return AlarmNotification;
        }

        /// <summary>
        /// Schedules the daily quiz reminder. If it is postponed or its time has passed, a
        /// ReminderDelay of 24 moves the first trigger to the next day: a reminder for 08:00 built
        /// at 09:00 first fires at 08:00 tomorrow and then daily, since repeat is true.
        /// </summary>
        public static void BuildAlarm(SAlarmManager alarmManager, bool postpone)
        {
            if (postpone || (alarmManager.DataOraPromemoria < DateTime.Now))
            {
                alarmManager.ReminderDelay = 24;
            }
            AddNewAlarm(alarmManager, BuildIntent(alarmManager, REMINDER_CHANNEL), true);
        }

        /// <summary>
        /// Schedules up to two alarms for one lesson. For lesson 7 on a later day at 15:05,
        /// strMinuti is "05". The first alarm fires at 15:05 the day before with the "domani" text
        /// under request code 7. The second fires at 14:05 on the day with the "oggi" text under 7
        /// times Config.CONSTANT_FOR_SECOND_REMINDER.
        /// </summary>
        public static void BuildAgendaReminder(SAlarmManager alarmManager)
        {
            string strMinuti = alarmManager.DataOraPromemoria.Minute.ToString();
            if (alarmManager.DataOraPromemoria.Minute < 10)
                strMinuti = "0" + alarmManager.DataOraPromemoria.Minute.ToString();

            // ReminderDelay both shifts the trigger in AddNewAlarm and picks the id in IdNotifica,
            // so it must be set before each BuildIntent call; Body is likewise set before the
            // notification is built.
            alarmManager.ReminderDelay = -24;
            // Comparing whole dates holds across a year end: a lesson on 1 January booked on 31
            // December gets a reminder the day before.
            if (alarmManager.DataOraPromemoria.Date > DateTime.Now.Date)
            {
                alarmManager.Body = "Ti ricordiamo la guida di domani alle " + alarmManager.DataOraPromemoria.Hour + ":" + strMinuti;
                AddNewAlarm(alarmManager, BuildIntent(alarmManager, AGENDA_GUIDE_CHANNEL), false);
            }
            alarmManager.ReminderDelay = -1;
            // A lesson later today gets only the hour-before alarm, and a lesson already past gets
            // none.
            if (alarmManager.DataOraPromemoria > DateTime.Now)
            {
                alarmManager.Body = "Ti ricordiamo la guida di oggi alle " + alarmManager.DataOraPromemoria.Hour + ":" + strMinuti;
                AddNewAlarm(alarmManager, BuildIntent(alarmManager, AGENDA_GUIDE_CHANNEL), false);
            }
        }

        /// <summary>
        /// Maps ReminderDelay to an id. For lesson alarms the result is both the notification id
        /// and, through AddNewAlarm, the alarm request code, so the -24 and -1 cases must match
        /// what ResetPendingNotification cancels.
        /// </summary>
        static int IdNotifica(SAlarmManager alarmManager)
        {
            if (alarmManager.ReminderDelay == 24 || alarmManager.ReminderDelay == 0)
                return alarmManager.GenerateNotificationID();
            else if (alarmManager.ReminderDelay == -24) //postume dell'agenda guide
                return alarmManager.IdPromemoria;
            else //reminder IdPromemoria * 100000
                return alarmManager.IdPromemoria * Config.CONSTANT_FOR_SECOND_REMINDER;
        }

        /// <summary>
        /// The notification and the channel are built here and travel as parcelable extras, so the
        /// receiver only unpacks them.
        /// </summary>
        private static Intent BuildIntent(SAlarmManager alarmManager, string notificationChannel)
        {
            Intent alarmIntent;
            if (notificationChannel == AGENDA_GUIDE_CHANNEL)
            {
                alarmIntent = new Intent(Application.Context, typeof(AlarmAgendaGuideNotificationBroadcastReceiver));
                alarmIntent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.AGENDAGUIDE, "true");
                alarmIntent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.NOTIFICATION_ID, IdNotifica(alarmManager));
                alarmIntent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.NOTIFICATION, BuildAlarmNotification(notificationChannel, alarmManager));
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    alarmIntent.PutExtra(AlarmAgendaGuideNotificationBroadcastReceiver.CHANNEL, BuildNotificationChannel(notificationChannel));
                }
            }
            else
            {
                alarmIntent = new Intent(Application.Context, typeof(AlarmNotificationBroadcastReceiver));
                // Quiz reminders post under Config.QUIZ_REMINDER whatever IdNotifica would return.
                alarmIntent.PutExtra(AlarmNotificationBroadcastReceiver.NOTIFICATION_ID, Config.QUIZ_REMINDER);
                alarmIntent.PutExtra(AlarmNotificationBroadcastReceiver.NOTIFICATION, BuildAlarmNotification(notificationChannel, alarmManager));
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    alarmIntent.PutExtra(AlarmNotificationBroadcastReceiver.CHANNEL, BuildNotificationChannel(notificationChannel));
                }
            }
            return alarmIntent;
        }

        /// <summary>
        /// CancelCurrent drops any earlier PendingIntent with the same request code and receiver,
        /// so rebuilding a reminder carries the new extras instead of the old ones.
        /// </summary>
        private static void AddNewAlarm(SAlarmManager sAlarmManager, Intent alarmIntent, bool repeat)
        {
            // An IdPromemoria of 0 marks the quiz reminder, which then uses Config.QUIZ_REMINDER,
            // the code CancelReminder passes for it.
            int idPendingIntent = sAlarmManager.IdPromemoria == 0 ? Config.QUIZ_REMINDER : IdNotifica(sAlarmManager);

            AlarmManager alarmManager = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);

            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Application.Context, idPendingIntent, alarmIntent, PendingIntentFlags.CancelCurrent);

            Calendar calendar = Calendar.Instance;
            // ReminderDelay is in hours, for example 24 for a postponed quiz reminder, and -24 and
            // -1 for the two lesson alarms.
            DateTime dataPromemoria = sAlarmManager.DataOraPromemoria.AddHours(sAlarmManager.ReminderDelay);

            // Java Calendar months start at 0, so December is 11. Seconds and milliseconds keep
            // the current time's values, because Calendar.Instance starts at now.
            calendar.Set(dataPromemoria.Year, dataPromemoria.Month-1, dataPromemoria.Day, dataPromemoria.Hour, dataPromemoria.Minute);
            if (repeat)
            {
                // Repeats each day after the first trigger; the system may deliver repeating
                // alarms inexactly.
                alarmManager.SetRepeating(AlarmType.RtcWakeup, calendar.TimeInMillis, AlarmManager.IntervalDay, pendingIntent);
            }
            else
            {
                // From KitKat on, Set may be batched, so SetExact is used there to keep lesson
                // reminders on time.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
                {
                    alarmManager.Set(AlarmType.RtcWakeup, calendar.TimeInMillis, pendingIntent);
                }
                else
                {
                    alarmManager.SetExact(AlarmType.RtcWakeup, calendar.TimeInMillis, pendingIntent);
                }
            }
        }
    }
}
