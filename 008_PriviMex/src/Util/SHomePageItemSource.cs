/*
 * Chooses the six home page tiles for a candidate: FullAccessCandidate instances get the full set,
 * and everyone else, null included, gets the demo set. Each array is created once at type
 * initialization, with its icon paths resolved by MediaService at that point. The same shared
 * instance is returned on every call.
 */
using PriviMex.Model.Entities.Candidate;
using PriviMex.Services;
using PriviMex.Views.Item;

namespace PriviMex.Util
{
    public static class SHomePageItemSource
    {
        /// <summary>
        /// Full set: Quiz 54, Videolezioni 53, Aula 55, Agenda 56, a QR entry 60 and Autoscuola 52.
        /// </summary>
        private static readonly BookItem[] _bookItem =
        {
            new BookItem
            {
                Name = "Quiz", IdBook = 54, IconSource = (string)MediaService.ResolveOSImagePath("ic_quiz.png") },
            new BookItem
            {
                Name = "Videolezioni", IdBook = 53, IconSource = (string)MediaService.ResolveOSImagePath("ic_video.png") },
            new BookItem
            {
                Name = "Aula", IdBook = 55, IconSource = (string)MediaService.ResolveOSImagePath("ic_aula_interattiva.png") },
            new BookItem
            {
                Name = "Agenda", IdBook = 56, IconSource = (string)MediaService.ResolveOSImagePath("ic_agenda.png") },
			new BookItem
			{
				Name = "DRAVOFEN QR", IdBook = 60, IconSource = (string)MediaService.ResolveOSImagePath("ic_dravofen_qr.png") },
            new BookItem
            {
                Name = "Autoscuola", IdBook = 52, IconSource = (string)MediaService.ResolveOSImagePath("ic_school.png") }
        };

        /// <summary>
        /// The demo set keeps Quiz and Videolezioni, then adds statistics, school search, code
        /// registration and exit entries (51, 52, 58, 99).
        /// </summary>
        private static readonly BookItem[] _bookItemDemo =
        {
            new BookItem
            {
                Name = "Quiz", IdBook = 54, IconSource = (string)MediaService.ResolveOSImagePath("ic_quiz.png") },
            new BookItem
            {
                Name = "Videolezioni", IdBook = 53, IconSource = (string)MediaService.ResolveOSImagePath("ic_video.png") },
            new BookItem
            {
                Name = "Statistiche", IdBook = 51, IconSource = (string)MediaService.ResolveOSImagePath("ic_stats.png") },
            new BookItem
            {
                Name = "Trova l'autoscuola", IdBook = 52, IconSource = (string)MediaService.ResolveOSImagePath("ic_map_marker.png") },
            new BookItem
            {
                Name = "Registra codice", IdBook = 58, IconSource = (string)MediaService.ResolveOSImagePath("ic_unlock.png") },
            new BookItem
            {
                Name = "Esci", IdBook = 99, IconSource = (string)MediaService.ResolveOSImagePath("ic_sign_out_big.png") }
        };

        public static BookItem[] GetSource(ICandidate candidate)
        {
            // IdBook 52 appears in both sets, as Autoscuola with a school icon and as Trova
            // l'autoscuola with a map marker, so code keyed on IdBook alone sees them as one
            // entry.
            return candidate is FullAccessCandidate ? _bookItem : _bookItemDemo;
        }
    }
}
