/*
 * Plain SQLite row for a candidate; IdCandidato is the primary key and must be supplied by the
 * caller, since it is not auto-incremented.
 */
using SQLite;

namespace PriviMex.Model.Entities
{
    public class Candidato
    {
        [PrimaryKey]
        public int IdCandidato { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Mail { get; set; }

        public int IdAutoscuola { get; set; }
    }
}
