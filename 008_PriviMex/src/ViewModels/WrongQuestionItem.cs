using System.Collections.Generic;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// A question answered wrongly or skipped, as the sheet review lists it, with its wrong answers.
    /// </summary>
    public class WrongQuestionItem
    {
        public string Text { get; set; }
        public string ImageSource { get; set; }
        public List<WrongAnswerItem> WrongAnswers { get; set; }
    }
}
