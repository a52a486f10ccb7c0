/*
 * Keeps in-memory lists of reservations, instructors and vehicles read from JSON nodes, and copies
 * the reservations into local notifications and a device calendar. Call BuildCapabilitiesFromJson
 * first, because the instructor and vehicle builders and the note visibility check read its
 * sharing flags. Build instructors and vehicles before reservations, because BuildAgendaFromJson
 * links each reservation to them by id. SyncEventsWithCalendar then deletes earlier events named
 * "Guida pratica" in a window around the sorted reservations and adds one event per reservation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;
using PriviMex.Dependencies;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Util.Alarm;

namespace PriviMex.AgendaGuide
{
    public class Agenda
    {
        private ICalendars _calendarService;
        private readonly ILocalSettingsService _settingsService;

        public List<Reservation> Reservations { get; private set; }
        public List<Instructor> Instructors { get; private set; }
        public List<Vehicle> Vehicles { get; private set; }
        public Capabilities AgendaCapabilities { get; private set; }

        public Agenda(ICalendars calendarService, ILocalSettingsService settingsService)
        {
            _calendarService = calendarService;
            _settingsService = settingsService;

            AgendaCapabilities = new Capabilities();
            Reservations = new List<Reservation>();
            Instructors = new List<Instructor>();
            Vehicles = new List<Vehicle>();
        }

        public void SetReservation(Reservation appointment)
        {
            Reservations.Add(appointment);
        }

        public void SetInstructor(Instructor instructor)
        {
            Instructors.Add(instructor);
        }

        public void SetVehicle(Vehicle vehicle)
        {
            Vehicles.Add(vehicle);
        }

        /// <summary>
        /// Matches by Id rather than by reference, so a separate instance with the same Id removes
        /// the stored one. Only the first match is removed.
        /// </summary>
        public void RemoveReservation(Reservation valueToRemove)
        {
            Reservation found = Reservations.FirstOrDefault(reservation => reservation.Id == valueToRemove.Id);
            if (found != null)
            {
                Reservations.Remove(found);
            }
        }

        /// <summary>
        /// Compares by Id only, so other fields that differ do not affect the result.
        /// </summary>
        public bool Contains(Reservation value)
        {
            return Reservations.Any(reservation => reservation.Id == value.Id);
        }

        public bool Contains(Instructor value)
        {
            return Instructors.Any(instructor => instructor.Id == value.Id);
        }

        public bool Contains(Vehicle value)
        {
            return Vehicles.Any(vehicle => vehicle.Id == value.Id);
        }

        /// <summary>
        /// Each child node wraps one object whose key is the reservation id, and First() unwraps
        /// it. fromReservationNode chooses whether "orario" is read as a Unix timestamp or as a
        /// date value. int.Parse throws if the key is not numeric. The list is replaced only when
        /// the node exists; a null or missing node leaves the current reservations untouched.
        /// </summary>
        public void BuildAgendaFromJson(ParserJson json, bool fromReservationNode)
        {
            if (json != null && json.Exists())
            {
                Reservations.Clear();
                foreach (ParserJson reservationNode in json.GetChildren())
                {
                    ParserJson appointment = reservationNode.First();
                    int appointmentId = int.Parse(appointment.GetKey());

                    DateTime appointmentDate = fromReservationNode ?
                        appointment.GetDateTimeFromUnix("orario") : appointment.GetDateTimeValue("orario");

                    // A missing "nota_pubblica" counts as false, which hides the note.
                    bool isPublicNoteAvailable = false;
                    if (appointment.ChildExist("nota_pubblica"))
                    {
                        isPublicNoteAvailable = appointment.GetBoolValue("nota_pubblica");
                    }

                    // Notes become "-" unless CondividiNote and the public flag are both true.
                    // Instructor and Vehicle stay null when no loaded entry has the matching id,
                    // as always happens when sharing is off and those lists are empty.
                    Reservation value = new Reservation
                    {
                        Id = appointmentId,
                        AgendaId = appointment.GetIntValue("id_agenda"),
                        Duration = appointment.GetIntValue("durata"),
                        NotDone = appointment.GetBoolValue("non_fatta"),
                        Notes = IsThisNoteVisible(isPublicNoteAvailable) ? appointment.GetStringValue("note") : "-",
                        Instructor = Instructors.FirstOrDefault(instructor => instructor.Id == appointment.GetIntValue("id_istr")),
                        ObligatoryId = appointment.GetIntValue("id_obbligatoria"),
                        Vehicle = Vehicles.FirstOrDefault(vehicle => vehicle.Id == appointment.GetIntValue("id_vei")),
                        StartTime = appointmentDate,
                        PublicNote = isPublicNoteAvailable,
                    };
                    
                    SetReservation(value);
                }

                // Sorting by StartTime makes First() and Last() in SyncEventsWithCalendar the
                // earliest and latest reservations.
                Reservations = Reservations.OrderBy(reservation => reservation.StartTime).ToList();
            }
        }

        private bool IsThisNoteVisible(bool notaPubblica)
        {
            return AgendaCapabilities.CondividiNote && notaPubblica;
        }


        /// <summary>
        /// Pending notifications are cleared first, so rebuilding schedules one alarm per current
        /// reservation and does not stack duplicates.
        /// </summary>
        public void BuildAgendaNotifications(ILocalNotification notificationService)
        {
            notificationService.ResetPendingNotification();
            foreach (Reservation reservation in Reservations)
            {
                notificationService.BuildAgendaNotification(new SAlarmManager(reservation.StartTime, "Agenda", string.Empty, reservation.Id));
            }
        }

        /// <summary>
        /// The list is cleared before the capability check, so with CondividiIstruttore off it
        /// stays empty and every reservation gets a null Instructor.
        /// </summary>
        public void BuildInstructorsFromJson(ParserJson parserJson)
        {
            if(parserJson != null && parserJson.Exists())
            {
                Instructors.Clear();
                if (!AgendaCapabilities.CondividiIstruttore) return;

                foreach(ParserJson notNormalizedInstructors in parserJson.GetChildren())
                {
                    ParserJson instructorNode = notNormalizedInstructors.First();
                    int instructorId = int.Parse(instructorNode.GetKey());
                    Instructor instructor = new Instructor
                    {
                        Id = instructorId,
                        Name = instructorNode.GetStringValue("nome"),
                        Surname = instructorNode.GetStringValue("cognome")
                    };

                    SetInstructor(instructor);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as BuildInstructorsFromJson: the list is cleared, stays empty
        /// while CondividiVeicoli is off, and each child node is unwrapped with First() and its key
        /// parsed as the id.
        /// </summary>
        public void BuildVechiclesFromJson(ParserJson parserJson)
        {
            if(parserJson != null && parserJson.Exists())
            {
                Vehicles.Clear();
                if (!AgendaCapabilities.CondividiVeicoli) return;

                foreach (ParserJson notNormalizedVehicles in parserJson.GetChildren())
                {
                    ParserJson vehicleNode = notNormalizedVehicles.First();
                    int vehicleId = int.Parse(vehicleNode.GetKey());
                    Vehicle vehicle = new Vehicle
                    {
                        Id = vehicleId,
                        Description = vehicleNode.GetStringValue("desc"),
                        Plate = vehicleNode.GetStringValue("targa")
                    };

                    SetVehicle(vehicle);
                }
            }
        }

        /// <summary>
        /// Throws from First() when Reservations is empty. The query window is padded by 14 days on
        /// each side. For example, reservations on day 0 and day 10 give a window from day -14 to
        /// day 24. Any event whose name contains "Guida pratica" is deleted, not only events this
        /// class added. Every reservation is then added fresh.
        /// </summary>
        public async Task SyncEventsWithCalendar(Calendar calendar)
        {
            DateTime startRange = Reservations.First().StartTime;
            DateTime endRange = Reservations.Last().StartTime;
            DateTime startTime = startRange.AddDays(-14.0);
            DateTime endTime = endRange.AddDays(14.0);

            IList<CalendarEvent> events = await _calendarService.GetEventsAsync(calendar, startTime, endTime);

            foreach (var e in events)
            {
                if (e.Name.Contains("Guida pratica"))
                {
                    await _calendarService.DeleteEventAsync(calendar, e);
                }
            }

            foreach (var reservation in Reservations)
            {
                CalendarEvent calendarEvent = BuildCalendarEvent(reservation);
                await _calendarService.AddOrUpdateEventAsync(calendar, calendarEvent);
            }
        }

        /// <summary>
        /// The flags change only when the node exists. Otherwise the earlier values stay, and they
        /// start as false.
        /// </summary>
        internal void BuildCapabilitiesFromJson(ParserJson parserJson)
        {
            if(parserJson != null && parserJson.Exists())
            {
                AgendaCapabilities.CondividiIstruttore = parserJson.GetBoolValue("condividi_istruttore");
                AgendaCapabilities.CondividiVeicoli = parserJson.GetBoolValue("condividi_veicoli");
                AgendaCapabilities.CondividiNote = parserJson.GetBoolValue("condividi_note");
            }
        }

        /// <summary>
        /// End is the start plus Duration minutes. For example, a start of 09:00 with Duration 60
        /// ends at 10:00. The fixed name matches the deletion filter in SyncEventsWithCalendar, so
        /// the next sync replaces these events.
        /// </summary>
        private CalendarEvent BuildCalendarEvent(Reservation reservation)
        {
            CalendarEvent calendarEvent = new CalendarEvent
            {
                Name = "Guida pratica",
                Start = reservation.StartTime,
                End = reservation.StartTime.AddMinutes(reservation.Duration),
                Reminders = new List<CalendarEventReminder>() { new CalendarEventReminder() },
                Description = reservation.Notes
            };

            return calendarEvent;
        }

        /// <summary>
        /// Keeps only calendars with CanEditEvents, which are the ones SyncEventsWithCalendar can
        /// delete from and add to.
        /// </summary>
        public async Task<IList<Calendar>> GetCalendarsThatCanEditEvents()
        {
            return (await _calendarService.GetCalendarsAsync()).Where(calendar => calendar.CanEditEvents).ToList();
        }

        public async Task<Calendar> GetCalendarById(string calendarId)
        {
            return await _calendarService.GetCalendarByIdAsync(calendarId);
        }
    }

    /// <summary>
    /// All flags start false, so instructors, vehicles and notes stay unshared until
    /// BuildCapabilitiesFromJson sets them from the server node.
    /// </summary>
    public class Capabilities
    {
        public bool CondividiIstruttore { get; set; }
        public bool CondividiNote { get; set; }
        public bool CondividiVeicoli { get; set; }

        public Capabilities()
        {
            CondividiNote = false;
            CondividiVeicoli = false;
            CondividiIstruttore = false;
        }
    }

    /// <summary>
    /// Id defaults to -1 and the names default to empty, so a new instance matches no parsed id
    /// until Id is assigned.
    /// </summary>
    public class Instructor
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }

        public Instructor()
        {
            Id = -1;
            Name = string.Empty;
            Surname = string.Empty;
        }
    }
}
