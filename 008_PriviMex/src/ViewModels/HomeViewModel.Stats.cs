using PriviMex.Views.Item;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The statistics item of the home page.
    /// </summary>
    public partial class HomeViewModel
    {
        async partial void PushStatsPage(BookItem book)
        {
            await OpenStatsPage();
        }
    }
}
