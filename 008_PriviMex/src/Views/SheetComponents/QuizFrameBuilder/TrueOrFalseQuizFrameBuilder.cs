/*
 * Builds a true-or-false sheet page. After the creator makes a new SheetPage, this builder hands
 * the shared SheetViewModel to it through SetBindingContext. It then places a
 * TrueOrFalseSheetPage, built from the same view model and flags, in the sheet area.
 */
using PriviMex.ViewModels;
using PriviMex.Views.SheetComponents.QuizFrameElements;

namespace PriviMex.Views.SheetComponents.QuizFrameBuilder
{
    public class TrueOrFalseQuizFrameBuilder : SheetPageBuilder
    {
        private SheetViewModel _viewModel;

        public TrueOrFalseQuizFrameBuilder(SheetViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void BuildBindingContext()
        {
            // This builder calls SetBindingContext, while the other builders assign BindingContext
            // directly.
            _sheetPage.SetBindingContext(_viewModel);
        }

        public override void BuildSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile)
        {
            var trueOrFalseSheetPage = new TrueOrFalseSheetPage(isBilingue, isTextRightToLeft, isFacSimile, _viewModel);
            _sheetPage.SetSheetArea(trueOrFalseSheetPage);
        }

    }
}
