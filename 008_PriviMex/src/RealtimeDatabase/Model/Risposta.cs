/*
 * A candidate's answer outcome, which ToMap turns into a two-entry dictionary keyed esito and
 * id_candidato.
 */
using System.Collections.Generic;

namespace PriviMex.RealtimeDatabase.Model
{
    public class Risposta
    {
        public long IdCandidato { get; set; }
		public bool Esito { get; set; }

        public Dictionary<string, object> ToMap()
        {
            var result = new Dictionary<string, object>
            {
                {"esito", Esito},
                {"id_candidato", IdCandidato},
            };
            return result;

        }
    }
}
