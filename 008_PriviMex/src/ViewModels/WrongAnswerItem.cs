namespace PriviMex.ViewModels
{
    /// <summary>
    /// One wrong or skipped answer in the sheet review: what was given, what was right and the
    /// comment that explains it.
    /// </summary>
    public class WrongAnswerItem
    {
        public bool IsDoubleMode { get; set; }
        public string Text { get; set; }
        public string AnswerRightText { get; set; }
        public string AnswerDone { get; set; }
        public string AnswerRight { get; set; }
        public string CommentText { get; set; }
        public string ImageSource { get; set; }

        /// <summary>
        /// True/false answers read in lower case inside the review sentence.
        /// </summary>
        public string GetAnswerDone()
        {
            return IsDoubleMode ? AnswerDone.ToLower() : AnswerDone;
        }

        public string GetAnswerRight()
        {
            return IsDoubleMode ? AnswerRight.ToLower() : AnswerRight;
        }
    }
}
