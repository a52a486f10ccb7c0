/*
 * Maps statistics JSON into three parts: fac simile averages with their own per-item values, two
 * per-argument arrays for error percentage and completion, and a list of lesson names.
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class Statistics
    {
        [JsonProperty("FacErrData")]
        public FacSimileStatistic FacSimileData { get; set; }

        [JsonProperty("ErrData")]
        public StatisticValue[] ArgumentsErrorPercentage { get; set; }

        [JsonProperty("ComplData")]
        public StatisticValue[] ArgumentsCompletion { get; set; }

        [JsonProperty("LezName")]
        public string[] LessonName { get; set; }

        public static Statistics ToObject(string json) => JsonConvert.DeserializeObject<Statistics>(json);
    }

    public class FacSimileStatistic
    {
        [JsonProperty("media50")]
        public int Last50AverageErrors { get; set; }

        /// <summary>
        /// Both averages arrive as int, the last 50 under "media50" and the overall one under
        /// "mediaGen".
        /// </summary>
        [JsonProperty("mediaGen")]
        public int TotalAverageErrors { get; set; }

        [JsonProperty("FacErrVals")]
        public StatisticValue[] FacSimileErrors { get; set; }
    }

    /// <summary>
    /// This point shape is shared by all three value arrays: "x" is the item id, "v" its value and
    /// "e" the Esito code.
    /// </summary>
    public class StatisticValue
    {
        [JsonProperty("x")]
        public int Id { get; set; }

        [JsonProperty("v")]
        public int Value { get; set; }

        [JsonProperty("e")]
        public int Esito { get; set; }
    }
}
