/*
 * Supplies the fixed two-entry menu for the Aula list page: Aula (IdBook 55) and Videolezioni
 * (IdBook 53). Their icons are resolved once through MediaService, when the class is first used.
 */
using PriviMex.Services;
using PriviMex.Views.Item;

namespace PriviMex.Util
{
    public static class SAulaListPageItemSource
    {
        private static readonly BookItem[] _aulaItems =
        {
            new BookItem
            {
                Name = "Aula", IdBook = 55, IconSource = (string)MediaService.ResolveOSImagePath("ic_aula_interattiva.png") },
            new BookItem
            {
                Name = "Videolezioni", IdBook = 53, IconSource = (string)MediaService.ResolveOSImagePath("ic_video.png") }
        };

        public static BookItem[] GetSource()
        {
            return _aulaItems;
        }
    }
}
