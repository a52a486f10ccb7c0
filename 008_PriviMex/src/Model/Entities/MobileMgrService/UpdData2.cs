/*
 * Deserialises the update payload into arrays of Lezione, Argomento and Domanda, read from the
 * keys "_lez", "_topics" and "_list".
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class UpdData2
    {
        [JsonProperty("_lez")]
        public Lezione[] Lezioni { get; set; }

        [JsonProperty("_topics")]
        public Argomento[] Argomenti { get; set; }

        [JsonProperty("_list")]
        public Domanda[] Domande { get; set; }

        public static UpdData2 ToObject(string json) => JsonConvert.DeserializeObject<UpdData2>(json);
    }
}
