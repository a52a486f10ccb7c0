/*
 * Builds a multiple-choice sheet page. Once the creator has made a fresh SheetPage, this builder
 * binds it to the shared SheetViewModel. It then puts a MultipleChoice123SheetPage, built from
 * that same view model and the three display flags, into the page's sheet area.
 */
using PriviMex.ViewModels;
using PriviMex.Views.SheetComponents.QuizFrameElements;

namespace PriviMex.Views.SheetComponents.QuizFrameBuilder
{
    public class MultipleChoice123QuizFrameBuilder : SheetPageBuilder
    {
        private SheetViewModel _viewModel;

        public MultipleChoice123QuizFrameBuilder(SheetViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void BuildBindingContext()
        {
            _sheetPage.BindingContext = _viewModel;
        }

        public override void BuildSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile)
        {
            // The inner page gets the same view model the outer page is bound to, so both parts of
            // the sheet read the same state.
            var multipleChoice123SheetPage = new MultipleChoice123SheetPage(isBilingue, isTextRightToLeft, isFacSimile, _viewModel);
            _sheetPage.SetSheetArea(multipleChoice123SheetPage);
        }

    }
}
