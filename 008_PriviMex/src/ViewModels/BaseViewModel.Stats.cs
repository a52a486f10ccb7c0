using System;
using System.Threading.Tasks;
using PriviMex.Pages;
using PriviMex.Util;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The opening of the statistics page, from the home page and from the quiz books.
    /// </summary>
    public partial class BaseViewModel
    {
        /// <summary>
        /// Opens the statistics of the active code once they are downloaded; the demo has none.
        /// </summary>
        protected async Task OpenStatsPage()
        {
            if (AppInDemo())
            {
                DisplayErrorAlert(Strings.StatsNotAvailableInDemoModeErrorText);
                return;
            }

            var viewModel = new StatsViewModel(Navigation);
            try
            {
                await viewModel.LoadStats();
            }
            catch (Exception)
            {
                DisplayErrorAlert(Strings.DownloadStatsErrorText);
                return;
            }
            await Navigation.PushAsync(new StatsPage(viewModel));
        }
    }
}
