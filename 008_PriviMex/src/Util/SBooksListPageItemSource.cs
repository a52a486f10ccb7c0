/*
 * Picks the entries of the books list page by candidate type: a FullAccessCandidate gets six
 * entries, and any other candidate gets five. Both arrays are built once, when the class is first
 * used. Their icon paths are resolved through MediaService at that moment and cast to string.
 * GetSource hands out the stored arrays themselves, so every caller shares the same BookItem
 * objects and sees any change made to them.
 */
using PriviMex.Model.Entities.Candidate;
using PriviMex.Services;
using PriviMex.Views.Item;

namespace PriviMex.Util
{
    public static class SBooksListPageItemSource
    {
        /// <summary>
        /// Full list; the IdBook -1 entry for the driving school's own quizzes appears only here.
        /// </summary>
        private static readonly BookItem[] _bookItems =
        {
            new BookItem
            {
                Name = "Quiz per argomento", IdBook = 0, IconSource = (string)MediaService.ResolveOSImagePath("ic_topics.png") },
            new BookItem
            {
                Name = "Quiz fac-simili", IdBook = 1, IconSource = (string)MediaService.ResolveOSImagePath("ic_fac_simile.png") },
            new BookItem
            {
                Name = "Quiz difficili", IdBook = 2, IconSource = (string)MediaService.ResolveOSImagePath("ic_difficult.png") },
            new BookItem
            {
                Name = "Quiz dell'autoscuola", IdBook = -1, IconSource = (string)MediaService.ResolveOSImagePath("ic_school_quiz.png") },
            new BookItem
            {
                Name = "Ripasso errori", Message = "Ripassa gli errori che hai commesso", IdBook = 44, IconSource = (string)MediaService.ResolveOSImagePath("ic_revision.png") },
            new BookItem
            {
                Name = "Statistiche", IdBook = 51, IconSource = (string)MediaService.ResolveOSImagePath("ic_stats.png") }
        };

        /// <summary>
        /// Same entries and IdBook values as the full list, minus the IdBook -1 entry.
        /// </summary>
        private static readonly BookItem[] _demoBookItems =
        {
            new BookItem
            {
                Name = "Quiz per argomento", IdBook = 0, IconSource = (string)MediaService.ResolveOSImagePath("ic_topics.png") },
            new BookItem
            {
                Name = "Quiz fac-simili", IdBook = 1, IconSource = (string)MediaService.ResolveOSImagePath("ic_fac_simile.png") },
            new BookItem
            {
                Name = "Quiz difficili", IdBook = 2, IconSource = (string)MediaService.ResolveOSImagePath("ic_difficult.png") },
            new BookItem
            {
                Name = "Ripasso errori", Message = "Ripassa gli errori che hai commesso", IdBook = 44, IconSource = (string)MediaService.ResolveOSImagePath("ic_revision.png") },
            new BookItem
            {
                Name = "Statistiche", IdBook = 51, IconSource = (string)MediaService.ResolveOSImagePath("ic_stats.png") }
        };

        public static BookItem[] GetSource(ICandidate candidate)
        {
            // The type test is false for null and for any ICandidate other than
            // FullAccessCandidate, so both fall back to the demo list.
            return candidate is FullAccessCandidate ? _bookItems : _demoBookItems;
        }
    }
}
