using System;
using PriviMex.AgendaGuide;

namespace PriviMex.AgendaDatabase
{
    /// <summary>
    /// The agenda just rebuilt from the database.
    /// </summary>
    public class AgendaEventArgs : EventArgs
    {
        public Agenda Agenda { get; }

        public AgendaEventArgs(Agenda agenda)
        {
            Agenda = agenda;
        }
    }
}
