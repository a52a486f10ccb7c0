/*
 * Shows a newly won badge in a popup. Sharing goes through the base class's Facebook share. The
 * popup is popped only when the post is published, while cancelling or a share error leaves it
 * open. The other command always pops the top popup.
 */
using System.Threading.Tasks;
using PriviMex.Model.Entities.Badge;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The badge just conquered, shown after the review of a sheet: CONDIVIDI shares it on
    /// Facebook and closes the popup once shared, CONTINUA closes it.
    /// </summary>
    public class BadgePopupViewModel : BaseViewModel
    {
        private Command _shareBadgeCommand;
        private Command _removeBadgePopupCommand;

        public BadgePopupViewModel(Badge badge)
        {
            // The badge is needed only for its image path, which is resolved once here.
            BadgeImagePath = (string)MediaService.ResolveOSImagePath(badge.GetBadgeImagePath());
        }

        public string BadgeImagePath { get; }

        public Command ShareBadgeCommand
        {
            get { return _shareBadgeCommand ?? (_shareBadgeCommand = new Command<Badge>(async (badge) => await ExecuteShareBadgeCommand(badge))); }
        }

        public Command RemoveBadgePopupCommand
        {
            get { return _removeBadgePopupCommand ?? (_removeBadgePopupCommand = new Command(async () => await PopPopupFromNavigationStack())); }
        }

        private async Task ExecuteShareBadgeCommand(Badge badge)
        {
            // A second tap while a share is running is ignored.
            if (IsBusy)
            {
                return;
            }
            try
            {
                IsBusy = true;
                if (await ShareBadgeOnFacebook(badge))
                {
                    // Runs only when the share completed. A cancel leaves the popup open, and an
                    // error also shows an alert.
                    await PopPopupFromNavigationStack();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
