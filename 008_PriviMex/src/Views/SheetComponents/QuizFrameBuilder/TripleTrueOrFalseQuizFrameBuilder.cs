/*
 * Builds a triple true-or-false sheet page. After the creator supplies a new SheetPage, this
 * builder makes the shared SheetViewModel its BindingContext. It then installs a
 * TripleTrueOrFalseSheetPage, built from that view model and the three display flags, as the
 * page's sheet area.
 */
using PriviMex.ViewModels;
using PriviMex.Views.SheetComponents.QuizFrameElements;

namespace PriviMex.Views.SheetComponents.QuizFrameBuilder
{
    public class TripleTrueOrFalseQuizFrameBuilder : SheetPageBuilder
    {
        private SheetViewModel _viewModel;

        public TripleTrueOrFalseQuizFrameBuilder(SheetViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void BuildBindingContext()
        {
            _sheetPage.BindingContext = _viewModel;
        }

        public override void BuildSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile)
        {
            var tripleTrueOrFalseSheetPage = new TripleTrueOrFalseSheetPage(isBilingue, isTextRightToLeft, isFacSimile, _viewModel);
            _sheetPage.SetSheetArea(tripleTrueOrFalseSheetPage);
        }

    }
}
