// Stand-in for Plugin.Calendars: the device's calendars and events, kept in calendars.json in the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Calendars.Abstractions;
using PriviMex.Stubs.Plugins;

namespace Plugin.Calendars.Abstractions
{
    public class Calendar
    {
        public string Name { get; set; }
        public string ExternalID { get; set; }
        public string Color { get; set; }
        public string AccountName { get; set; }
        public bool CanEditCalendar { get; set; }
        public bool CanEditEvents { get; set; }
    }

    public enum CalendarReminderMethod { Default, Alert, Email, Sms }

    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; } = TimeSpan.FromMinutes(15);
        public CalendarReminderMethod Method { get; set; } = CalendarReminderMethod.Default;
    }

    public class CalendarEvent
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public string Location { get; set; }
        public string ExternalID { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; }
    }

    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();
        Task<Calendar> GetCalendarByIdAsync(string externalId);
        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);
        Task<CalendarEvent> GetEventByIdAsync(string externalId);
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }
}

namespace Plugin.Calendars
{
    /// <summary>The device's calendars.</summary>
    public static class CrossCalendars
    {
        public static ICalendars Current { get; } = new FileCalendars();

        public static bool IsSupported => true;
    }

    /// <summary>Calendars and events in a JSON file; the device starts with one editable calendar.</summary>
    class FileCalendars : ICalendars
    {
        class Store
        {
            public List<Calendar> Calendars = new List<Calendar>();
            public Dictionary<string, List<CalendarEvent>> Events = new Dictionary<string, List<CalendarEvent>>();
        }

        static readonly object Sync = new object();

        static string FilePath => Path.Combine(DeviceIdentity.DataDirectory, "calendars.json");

        static T Use<T>(Func<Store, T> action)
        {
            lock (Sync)
            {
                // Unlike the plugin, which reads the device's calendar store, every call here
                // loads the whole JSON file and writes it back afterwards, reads included, all
                // under one lock; a missing, null or calendar-less file starts over with one
                // editable calendar whose id is "1".
                var store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : null;
                if (store == null || store.Calendars.Count == 0)
                {
                    store = new Store();
                    store.Calendars.Add(new Calendar { Name = "Calendario", ExternalID = "1", Color = "#3F51B5", AccountName = "device", CanEditCalendar = true, CanEditEvents = true });
                }
                var result = action(store);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
                return result;
            }
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            return Task.FromResult<IList<Calendar>>(Use(s => s.Calendars.ToList()));
        }

        public Task<Calendar> GetCalendarByIdAsync(string externalId)
        {
            return Task.FromResult(Use(s => s.Calendars.FirstOrDefault(c => c.ExternalID == externalId)));
        }

        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
        {
            return Task.FromResult<IList<CalendarEvent>>(Use(s => Events(s, calendar).Where(e => e.End >= start && e.Start <= end).OrderBy(e => e.Start).ToList()));
        }

        public Task<CalendarEvent> GetEventByIdAsync(string externalId)
        {
            return Task.FromResult(Use(s => s.Events.Values.SelectMany(e => e).FirstOrDefault(e => e.ExternalID == externalId)));
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            Use(s =>
            {
                if (!s.Calendars.Any(c => c.ExternalID == calendar.ExternalID && c.CanEditEvents))
                {
                    throw new ArgumentException("Cannot add events to calendar " + calendar.Name);
                }
                var events = Events(s, calendar);
                events.RemoveAll(e => calendarEvent.ExternalID != null && e.ExternalID == calendarEvent.ExternalID);
                // A new event gets a random 32-hex-digit GUID as its id here, not an id from the
                // device's calendar store; an event that already has an id replaces the stored
                // event with that id in this calendar.
                calendarEvent.ExternalID = calendarEvent.ExternalID ?? Guid.NewGuid().ToString("N");
                events.Add(calendarEvent);
                return true;
            });
            return Task.CompletedTask;
        }

        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            return Task.FromResult(Use(s => Events(s, calendar).RemoveAll(e => e.ExternalID == calendarEvent.ExternalID) > 0));
        }

        static List<CalendarEvent> Events(Store store, Calendar calendar)
        {
            if (!store.Events.TryGetValue(calendar.ExternalID, out var events))
            {
                store.Events[calendar.ExternalID] = events = new List<CalendarEvent>();
            }
            return events;
        }
    }
}
