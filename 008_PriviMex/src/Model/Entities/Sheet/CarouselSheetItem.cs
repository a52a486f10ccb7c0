/*
 * Holds the display state of one carousel page as plain properties: a question block, then four
 * answer blocks built the same way, each pairing texts and image sources with flags for which
 * parts are shown. It has no behaviour; every value is set from outside.
 */
namespace PriviMex.Model.Entities.Sheet
{
    /// <summary>
    /// What one page of the sheet carousel shows: the question with its number, image and
    /// translation, and up to four answers with their translation, image and error-report button.
    /// </summary>
    public class CarouselSheetItem
    {
        /// <summary>
        /// A string, so the number reaches the page already formatted as text.
        /// </summary>
        public string QuestionCountNumber { get; set; }
        public string QuestionText { get; set; }
        public string QuestionTextTraduction { get; set; }
        public string Image { get; set; }
        public string AlertQuestionSourceImage { get; set; }
        /// <summary>
        /// The Is... flags are independent of the texts: a translation can be set while its flag
        /// keeps it hidden.
        /// </summary>
        public bool IsQuestionTextTraductionVisible { get; set; }
        public bool IsAudioButtonVisible { get; set; }
        public bool IsQuestionAlertButtonVisible { get; set; }

        /// <summary>
        /// Answers 1 to 4 repeat the same seven members; keep the four blocks alike when changing
        /// one.
        /// </summary>
        public string Answer1Text { get; set; }
        public string Answer1Traduction { get; set; }
        public string Answer1ImageSource { get; set; }
        public string Alert1SourceImage { get; set; }
        public bool IsAnswer1TraductionVisible { get; set; }
        public bool IsAnswer1ImageVisible { get; set; }
        public bool IsAlert1ButtonVisible { get; set; }

        public string Answer2Text { get; set; }
        public string Answer2Traduction { get; set; }
        public string Answer2ImageSource { get; set; }
        public string Alert2SourceImage { get; set; }
        public bool IsAnswer2TraductionVisible { get; set; }
        public bool IsAnswer2ImageVisible { get; set; }
        public bool IsAlert2ButtonVisible { get; set; }

        public string Answer3Text { get; set; }
        public string Answer3Traduction { get; set; }
        public string Answer3ImageSource { get; set; }
        public string Alert3SourceImage { get; set; }
        public bool IsAnswer3TraductionVisible { get; set; }
        public bool IsAnswer3ImageVisible { get; set; }
        public bool IsAlert3ButtonVisible { get; set; }

        /// <summary>
        /// On a page with fewer than four answers, the members left unset keep their defaults: null
        /// strings and false flags.
        /// </summary>
        public string Answer4Text { get; set; }
        public string Answer4Traduction { get; set; }
        public string Answer4ImageSource { get; set; }
        public string Alert4SourceImage { get; set; }
        public bool IsAnswer4TraductionVisible { get; set; }
        public bool IsAnswer4ImageVisible { get; set; }
        public bool IsAlert4ButtonVisible { get; set; }
    }
}
