using System;
using System.Threading.Tasks;
using PriviMex.Pages;
using PriviMex.Views.Item;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The video sections of the learner's media (one menu item per section, in section order);
    /// a section opens its media page.
    /// </summary>
    public class MediaListViewModel : BaseViewModel
    {
        private const string MediaListTitle = "Videolezioni";

        private Command _mediaSelectedCommand;

        public MediaListViewModel(INavigation navigation)
        {
            Navigation = navigation;
            Title = MediaListTitle;
        }

        public Command MediaSelectedCommand
        {
            get { return _mediaSelectedCommand ?? (_mediaSelectedCommand = new Command<object>(async (object item) => await ExecuteMediaSelectedCommand(item as BookItem))); }
        }

        /// <summary>
        /// The item's Index is the position of its section in the media the learner downloaded.
        /// </summary>
        private async Task ExecuteMediaSelectedCommand(BookItem bookItem)
        {
            if (IsBusy || bookItem == null)
            {
                return;
            }

            try
            {
                IsBusy = true;
                var section = App.Candidate.Media.Data[bookItem.Index];
                await Navigation.PushAsync(new MediaPage(new MediaViewModel(Navigation, section)));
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
    }
}
