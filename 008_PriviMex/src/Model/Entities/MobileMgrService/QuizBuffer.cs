/*
 * Holds a list of answer records that serialises to JSON under "_answersBuffer", with each record
 * writing only its "e" and "a" values.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PriviMex.Model.Entities.MobileMgrService
{
    public class QuizBuffer
    {
        [JsonProperty("_answersBuffer")]
        public List<QuizMin> Buffer { get; private set; } = null;

        public QuizBuffer() { }

        public QuizBuffer(List<QuizMin> quiz)
        {
            Buffer = quiz;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Returns the first record that matches both indexes, or null when none does, and it needs
        /// Buffer to be non-null. QuestionIndex is not serialised, so after a JSON round trip it is
        /// 0 in every record.
        /// </summary>
        public QuizMin Get(int answerIndex, int questionIndex)
        {
            return Buffer.Where(qm => qm.AnswerIndex == answerIndex && qm.QuestionIndex == questionIndex).FirstOrDefault();
        }
    }

    public class QuizMin
    {
        [JsonProperty("e")]
        public int EsitoX { get; set; }

        [JsonProperty("a")]
        public int AnswerIndex { get; set; }
        
        [JsonIgnore]
        public int QuestionIndex { get; set; }

        [JsonIgnore]
        public int Id { get; set; }
    }
}
