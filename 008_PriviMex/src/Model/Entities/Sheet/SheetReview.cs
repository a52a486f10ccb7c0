/*
 * Turns a sheet's right, wrong and skipped counts into a result label, a hex text colour and a
 * closing comment, and Make fills all three properties from the SheetStatistics passed to the
 * constructor. Fac simile sheets get a pass or fail label, while other sheets get a four-step
 * grade. The label method and the colour method apply the same thresholds, so the label and the
 * colour always agree.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class SheetReview
    {
        private const string PassComment = "Congratulazioni, continua a seguire le lezioni e ad esercitarti sui quiz.";
        private const string FailComment = "È necessario seguire le lezioni in autoscuola, leggere bene i commenti agli errori e continuare ad esercitarsi.";
        private const string NotSufficient = "NON SUFFICIENTE";
        private const string Sufficient = "SUFFICIENTE";
        private const string Good = "BUONO";
        private const string Excellent = "OTTIMO";

        private const string Pass = "IDONEO";
        private const string Fail = "RESPINTO";

        public string ResultMessageTextColor { get; set; }

        public string ResultMessageText { get; set; }

        public string ResultMessageCommentText { get; set; }

        /// <summary>
        /// Only the reference is held, so Make reads whatever counts the object has at the time it
        /// is called.
        /// </summary>
        private SheetStatistics sheetStatistics;

        public SheetReview(SheetStatistics sheetStatistics)
        {
            this.sheetStatistics = sheetStatistics;
        }

        public void Make(int questionCount, int minimumAnswersNumberToPass, bool isFacSimile)
        {
            ResultMessageTextColor = GetResultMessageColorForeview(questionCount, minimumAnswersNumberToPass, isFacSimile);
            ResultMessageText = GetResultMessageForReview(questionCount, minimumAnswersNumberToPass, isFacSimile);
            // The comment ignores isFacSimile and the error count, and compares only right answers
            // with the minimum.
            ResultMessageCommentText = GetResultMessageCommentForReview(minimumAnswersNumberToPass);
        }

        private string GetResultMessageCommentForReview(int minimumAnswersNumberToPass)
        {
            if (sheetStatistics.Right < minimumAnswersNumberToPass)
            {
                return FailComment;
            }

            return PassComment;
        }

        private string GetResultMessageForReview(int questionCount, int minimumAnswersNumberToPass, bool isFacSimile)
        {
            // In the graded branch skipped answers count as errors, whereas the fac simile branch
            // ignores this total and checks right answers instead.
            int errorCount = sheetStatistics.Wrong + sheetStatistics.Jumped;

            if (isFacSimile)
            {
                if (sheetStatistics.Right < minimumAnswersNumberToPass)
                {
                    return Fail;
                }
                else
                {
                    return Pass;
                }
            }
            else
            {
                // Example: 40 questions with 36 needed gives maxErrors 4, so 0 errors is OTTIMO, 1
                // or 2 is BUONO, 3 or 4 is SUFFICIENTE and 5 or more is NON SUFFICIENTE. Because
                // of integer division, a maxErrors of 5 also caps BUONO at 2 errors.
                int maxErrors = questionCount - minimumAnswersNumberToPass;

                if (errorCount == 0)
                {
                    return Excellent;
                }
                else if (errorCount <= maxErrors / 2)
                {
                    return Good;
                }
                else if (errorCount <= maxErrors)
                {
                    return Sufficient;
                }

                return NotSufficient;
            }
        }

        private string GetResultMessageColorForeview(int questionCount, int minimumAnswersNumberToPass, bool isFacSimile)
        {
            int errorCount = sheetStatistics.Wrong + sheetStatistics.Jumped;

            // Colours pair with the labels: #0DA03E goes with IDONEO and OTTIMO, #D20613 with
            // RESPINTO and NON SUFFICIENTE, #EFE786 with BUONO and #D66A06 with SUFFICIENTE.
            if (isFacSimile)
            {
                if (sheetStatistics.Right < minimumAnswersNumberToPass)
                {
                    return "#D20613";
                }
                else
                {
                    return "#0DA03E";
                }
            }
            else
            {
                int maxErrors = questionCount - minimumAnswersNumberToPass;

                if (errorCount == 0)
                {
                    return "#0DA03E";
                }
                else if (errorCount <= maxErrors / 2)
                {
                    return "#EFE786";
                }
                else if (errorCount <= maxErrors)
                {
                    return "#D66A06";
                }

                return "#D20613";
            }
        }
    }
}
