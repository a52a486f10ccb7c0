/*
 * Deserialises the sheets update JSON into arrays of Scheda, MacroModoQuiz and Book, read from
 * "_statschede2", "_modiQuiz" and "_bookInfo".
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class UpdSchede2
    {
        [JsonProperty("_statschede2")]
        public Scheda[] Schede {get; set;}

        [JsonProperty("_modiQuiz")]
        public MacroModoQuiz[] MacroModoQuiz { get; set; }

        [JsonProperty("_bookInfo")]
        public Book[] Libri { get; set; }

        public static UpdSchede2 ToObject(string json) => JsonConvert.DeserializeObject<UpdSchede2>(json);
    }
}
