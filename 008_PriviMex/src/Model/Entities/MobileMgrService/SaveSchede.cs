/*
 * Describes the JSON body used to save sheets: an array under "_saveSchede2" whose items hold two
 * id values, answer counters, total time, a date string, a language code and per-question results
 * under "qz".
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class SaveSchede
    {
        [JsonProperty("_saveSchede2")]
        public SchedaReduced[] Sheets { get; set; }
    }

    public class SchedaReduced
    {
        [JsonProperty("ids_hw")]
        public int IdsHw { get; set; }

        [JsonProperty("ids_lw")]
        public int IdsLw { get; set; }

        /// <summary>
        /// Skipped and wrong answer counts travel under the short keys "salt" and "err".
        /// </summary>
        [JsonProperty("salt")]
        public int JumpedAnswers { get; set; }

        [JsonProperty("err")]
        public int WrongAnswers { get; set; }

        [JsonProperty("tott")]
        public int TotalTime { get; set; }

        [JsonProperty("tm")]
        public string Date { get; set; }

        [JsonProperty("lng")]
        public int Language { get; set; }

        [JsonProperty("qz")]
        public QuizReduced[] Quiz { get; set; }
    }

    public class QuizReduced
    {
        /// <summary>
        /// Question ids here are long, while every other numeric field in this file is int.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("e")]
        public int Esito { get; set; }
    }
}
