/*
 * Runs the chosen builder through a fixed order. It creates a new SheetPage first, because both
 * build steps write to it. It then sets the binding context and finally fills the sheet area.
 */
namespace PriviMex.Views.SheetComponents.QuizFrameBuilder
{
    public class SheetPageCreator
    {
        private SheetPageBuilder _sheetPageBuilder;

        public void SetSheetPageBuilder(SheetPageBuilder quizFrameBuilder)
        {
            _sheetPageBuilder = quizFrameBuilder;
        }

        /// <summary>
        /// Throws NullReferenceException if SetSheetPageBuilder was never called. It returns null
        /// if CreateSheetPage has not run yet.
        /// </summary>
        public SheetPage GetQuizFrame()
        {
            return _sheetPageBuilder.GetSheetPage();
        }

        public void CreateSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile)
        {
            _sheetPageBuilder.CreateNewSheetPageProduct();
            _sheetPageBuilder.BuildBindingContext();
            _sheetPageBuilder.BuildSheetPage(isBilingue, isTextRightToLeft, isFacSimile);
        }
    }
}
