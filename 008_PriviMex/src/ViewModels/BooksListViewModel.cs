using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using PriviMex.Util;
using PriviMex.Views.Item;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The quiz books of the active code (topics, fac-simile, difficult, school quizzes) and the
    /// revision of errors: choosing one opens its courses, or its groups when it has one course.
    /// </summary>
    public class BooksListViewModel : BaseViewModel
    {
        private const string BooksListTitle = "Quiz";
        private const string NoSheetsText = "Non ci sono schede in questa sezione.";
        private const int TopicsBookId = 0;
        private const int RevisionBookId = 44;
        private const int StatisticsBookId = 51;

        private Command _bookSelectedCommand;

        public BooksListViewModel(INavigation navigation)
        {
            Title = BooksListTitle;
            Navigation = navigation;
            DravofenBooks = SBooksListPageItemSource.GetSource(App.Candidate);

            // The messages of the books come from what the home menu loaded for the active code.
            foreach (var bookItem in DravofenBooks)
            {
                var loadedItem = App.BookInfo.ItemsForHomePageMenu.FirstOrDefault(item => item.IdBook == bookItem.IdBook);
                if (loadedItem != null)
                {
                    bookItem.Message = loadedItem.Message;
                }
            }
        }

        public IEnumerable<BookItem> DravofenBooks { get; }

        public BookItem SelectedItem { get; set; }

        /// <summary>
        /// Set while the revision course list is being opened from this list.
        /// </summary>
        public bool IsOpeningRevision { get; set; }

        public Command BookSelectedCommand
        {
            get { return _bookSelectedCommand ?? (_bookSelectedCommand = new Command(async () => await ExecuteBookSelectedCommand())); }
        }

        private async Task ExecuteBookSelectedCommand()
        {
            var bookItem = SelectedItem;
            if (IsBusy || bookItem == null)
            {
                return;
            }

            try
            {
                IsBusy = true;

                if (bookItem.IdBook == RevisionBookId)
                {
                    await OpenRevision();
                }
                else if (bookItem.IdBook == StatisticsBookId)
                {
                    await OpenStatsPage();
                }
                else
                {
                    await OpenBook(bookItem);
                }
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The revision of errors works on the courses of the topics book.
        /// </summary>
        private async Task OpenRevision()
        {
            var topicsBook = App.BookInfo.GetBook(new BookItem { IdBook = TopicsBookId });
            if (topicsBook?.Corsi == null || topicsBook.Corsi.Length == 0)
            {
                DisplayErrorAlert(NoSheetsText);
                return;
            }

            IsOpeningRevision = true;
            await Navigation.PushAsync(new CourseListPage(new CourseRevisionListViewModel(topicsBook.Corsi.ToList(), Navigation)));
        }

        /// <summary>
        /// One course opens its groups at once; more courses are listed, as tabs on a tablet.
        /// </summary>
        private async Task OpenBook(BookItem bookItem)
        {
            Book book = App.BookInfo.GetBook(bookItem);
            if (book?.Corsi == null || book.Corsi.Length == 0)
            {
                DisplayErrorAlert(NoSheetsText);
                return;
            }

            if (book.Corsi.Length == 1)
            {
                await Navigation.PushAsync(new GroupSheetListPage(new GroupSheetListViewModel(Navigation, book.Corsi[0])));
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                var tabbedViewModel = new TabbedCoursesListViewModel(Navigation, book);
                var tabbedPage = new TabbedCoursesListPage(tabbedViewModel);
                foreach (var coursePage in tabbedViewModel.MakeCoursePages())
                {
                    tabbedPage.Children.Add(coursePage);
                }
                await Navigation.PushAsync(tabbedPage);
            }
            else
            {
                await Navigation.PushAsync(new CourseListPage(new CourseSheetListViewModel(book.Corsi.ToList(), Navigation)));
            }
        }
    }
}
