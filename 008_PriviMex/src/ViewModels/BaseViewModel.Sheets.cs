using PriviMex.Model.Entities.Sheet;
using PriviMex.Services;
using PriviMex.Views.SheetComponents.QuizFrameBuilder;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The sheet and listing services of the view models, and the making of a sheet's page in the
    /// layout of its answer mode.
    /// </summary>
    public partial class BaseViewModel
    {
        private SheetsService _sheetsService;
        private ListatoService _listingService;

        public SheetsService SheetsService
        {
            get => _sheetsService ?? (_sheetsService = new SheetsService(App.Database, App.MobileMgrManager));
        }

        public ListatoService ListingService
        {
            get => _listingService ?? (_listingService = new ListatoService(App.Database, App.MobileMgrManager));
        }

        /// <summary>
        /// Builds the page of the sheet: statements (one or three per question) to mark true or
        /// false, letters A-D, or numbers 1-3. Its navigation is set by the caller.
        /// </summary>
        protected SheetPageCreator MakeSheetPageCreator(Sheet sheet)
        {
            var viewModel = new SheetViewModel(sheet);

            SheetPageBuilder builder;
            if (sheet.IsDoubleMode())
            {
                builder = viewModel.AnswersCount == 1 ? (SheetPageBuilder)new TrueOrFalseQuizFrameBuilder(viewModel)
                                                      : new TripleTrueOrFalseQuizFrameBuilder(viewModel);
            }
            else if (sheet.IsLetterMode())
            {
                builder = new MultipleChoiceABCDQuizFrameBuilder(viewModel);
            }
            else
            {
                builder = new MultipleChoice123QuizFrameBuilder(viewModel);
            }

            var creator = new SheetPageCreator();
            creator.SetSheetPageBuilder(builder);
            creator.CreateSheetPage(viewModel.IsBilingue, sheet.NeedsRightToLeftText(), sheet.IsFacSimile());
            return creator;
        }
    }
}
