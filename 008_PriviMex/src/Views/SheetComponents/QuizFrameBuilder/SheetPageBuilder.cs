/*
 * Base class for the sheet page builders. CreateNewSheetPageProduct replaces _sheetPage with a new
 * SheetPage. The subclasses' build steps then fill that page, and GetSheetPage returns it.
 */
namespace PriviMex.Views.SheetComponents.QuizFrameBuilder
{
    public abstract class SheetPageBuilder
    {
        protected SheetPage _sheetPage;

        public abstract void BuildSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile);
        public abstract void BuildBindingContext();

        public SheetPage GetSheetPage()
        {
            return _sheetPage;
        }

        /// <summary>
        /// Must run before either build step, because both of them dereference _sheetPage.
        /// </summary>
        public void CreateNewSheetPageProduct()
        {
            _sheetPage = new SheetPage();
        }
    }
}
