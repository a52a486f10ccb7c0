using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
    /// <summary>
    /// Lesson description; IdDravofen and IdLezione come from JSON, Listato and Lingua are set
    /// locally.
    /// </summary>
    public class Lezione
    {
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		// json keys
		[JsonProperty("id")]
		[Column("IdSida")]
		public int IdDravofen { get; set; }
		[JsonProperty("lez")]
		public int IdLezione { get; set; }

		// sqlite keys
		public int Listato { get; set; }
		public int Lingua { get; set; }

        // json values
        [JsonProperty("descr")]
        public string Descr { get; set; }
		[JsonProperty("icon")]
		public string Icon { get; set; }
	}
}
