/*
 * Holds mutable counters and indices as independent settable properties, and nothing here keeps
 * them consistent with each other.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class SheetCounter
    {
        public int CanceledQuestionsCount { get; set; }

        public int SubmittedAnswersCount { get; set; }

        public int CurrentIndex { get; set; }

        public int CurrentAnswerIndex { get; set; }

        public float QuestionsWithAnswer { get; set; }
        public EIndexRisposta CurrentCommentIndex { get; set; }

        /// <summary>
        /// Sets every numeric property to zero; CurrentCommentIndex is not set and keeps its enum
        /// default.
        /// </summary>
        public SheetCounter()
        {
            CanceledQuestionsCount = 0;
            CurrentAnswerIndex = 0;
            CurrentIndex = 0;
            SubmittedAnswersCount = 0;
            QuestionsWithAnswer = 0f;
        }
    }
}
