using System;
using PriviMex.Pages;
using PriviMex.Views.Item;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The home's quiz entry: the list of quiz books.
    /// </summary>
    public partial class HomeViewModel
    {
        async partial void PushBooksListPage(BookItem book)
        {
            try
            {
                await Navigation.PushAsync(new BooksListPage(new BooksListViewModel(Navigation)));
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
        }
    }
}
