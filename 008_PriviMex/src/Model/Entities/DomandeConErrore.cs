/*
 * Stores an error marker for one question: the SQLite keys identify it by listing, language and
 * question id, while ErrorLevel and ErrorID are read from JSON.
 */
using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
    public class DomandeConErrore
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        // sqlite keys
        public int ListatoDomanda { get; set; }
        public int IdLingua { get; set; }
        public int IdDomanda { get; set; }

        // json value
        [JsonProperty("errlvl")]
        public int ErrorLevel { get; set; }

        // json value
        [JsonProperty("errid")]
        public int ErrorID { get; set; }
    }
}
