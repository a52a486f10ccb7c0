using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
    /// <summary>
    /// Quiz mode settings, keyed by the server-given macro mode id rather than an auto-increment.
    /// </summary>
    public class MacroModoQuiz
    {
		/// <summary>
        /// Represents the Primary Key of the class.
        /// </summary>
        /// <see cref="SQLite.PrimaryKeyAttribute" />
        [PrimaryKey]
        [JsonProperty("mcrm")]
        public int Id { get; set; }

        /// <summary>
        /// The Answer mode.
        /// </summary>
        [JsonProperty("mqm")]
        public int AnswerMode { get; set; }

        /// <summary>
        /// The Answer submode.
        /// </summary>
        [JsonProperty("mqsm")]
        public int AnswerSubMode { get; set; }

        /// <summary>
        /// The count of the quiz.
        /// </summary>
        [JsonProperty("mqd")]
        public int QuizCount { get; set; }

        /// <summary>
        /// The count of the answers to the quiz.
        /// </summary>
        [JsonProperty("mqqq")]
        public int AnswersCount { get; set; }

        /// <summary>
        /// The minimum count of the answers to the quiz.
        /// </summary>
        [JsonProperty("mqmn")]
        public int MinimumAnswers { get; set; }

        /// <summary>
        /// The maximum timing in seconds for unit quiz.
        /// </summary>
        [JsonProperty("mqtq")]
        public int MaximumTime { get; set; }
    }
}
