using PriviMex.Pages;
using PriviMex.Views.Item;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The video-lessons item of the home page.
    /// </summary>
    public partial class HomeViewModel
    {
        async partial void PushMediaListPage(BookItem book)
        {
            await Navigation.PushAsync(new MediaListPage());
        }
    }
}
