using System.Collections.Generic;
using PriviMex.Model.Entities;
using PriviMex.Pages;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The courses of one book shown as tabs, each tab holding the groups of its course.
    /// </summary>
    public class TabbedCoursesListViewModel : BaseViewModel
    {
        private readonly Book _book;

        public TabbedCoursesListViewModel(INavigation navigation, Book book)
        {
            Navigation = navigation;
            _book = book;
            Title = book.Name;
        }

        /// <summary>
        /// One group list per course, in the book's order, titled with the course name.
        /// </summary>
        public IEnumerable<Page> MakeCoursePages()
        {
            var pages = new List<Page>();
            foreach (var course in _book.Corsi)
            {
                pages.Add(new GroupSheetListPage(new GroupSheetListViewModel(Navigation, course)));
            }
            return pages;
        }
    }
}
