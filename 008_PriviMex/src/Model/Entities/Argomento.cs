/*
 * Topic row kept in a local SQLite table and read from JSON, where the keys arg and descr fill
 * IdArgomento and Descr.
 */
using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
    public class Argomento
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [JsonProperty("arg")]
        public int IdArgomento { get; set; }
        
        public int Listato { get; set; }
        public int Lingua { get; set; }
        
        [JsonProperty("descr")]
        public string Descr { get; set; }
    }
}
