/*
 * Builds an ABCD multiple-choice sheet page. After the creator makes a new SheetPage, this builder
 * assigns the shared SheetViewModel as its BindingContext. It then sets a
 * MultipleChoiceABCDSheetPage, built from the same view model and the display flags, as the sheet
 * area.
 */
using PriviMex.ViewModels;
using PriviMex.Views.SheetComponents.QuizFrameElements;

namespace PriviMex.Views.SheetComponents.QuizFrameBuilder
{
    public class MultipleChoiceABCDQuizFrameBuilder : SheetPageBuilder
    {
        private SheetViewModel _viewModel;

        public MultipleChoiceABCDQuizFrameBuilder(SheetViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void BuildBindingContext()
        {
            _sheetPage.BindingContext = _viewModel;
        }

        public override void BuildSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile)
        {
            // The flags are passed through unchanged, so bilingual, right-to-left and fac-simile
            // handling is left to the inner page.
            var multipleChoiceABCDSheetPage = new MultipleChoiceABCDSheetPage(isBilingue, isTextRightToLeft, isFacSimile, _viewModel);
            _sheetPage.SetSheetArea(multipleChoiceABCDSheetPage);
        }

    }
}
