/*
 * Stores an error marker for a single answer, keyed in SQLite by listing, language, question and
 * answer ids. ErrorLevel, read from JSON, selects the warning icon that Risposta shows.
 */
using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
    public class RisposteConErrore
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        // sqlite keys
        public int ListatoDomanda { get; set; }
        public int IdLingua { get; set; }
        public int IdRisposta { get; set; }
        public int IdDomanda { get; set; }

        // json value
        [JsonProperty("errlvl")]
        public int ErrorLevel { get; set; }

        // json value
        [JsonProperty("errid")]
        public int ErrorID { get; set; }
    }
}
