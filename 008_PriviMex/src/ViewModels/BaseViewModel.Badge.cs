using System.Threading.Tasks;
using PriviMex.FacebookClient;
using PriviMex.Model.Entities.Badge;
using PriviMex.Repository;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The sharing of a conquered badge on Facebook, from the badge pages and the badge popup.
    /// </summary>
    public partial class BaseViewModel
    {
        private const string ShareBadgeErrorText = "Non è stato possibile condividere il badge su Facebook.";

        /// <summary>
        /// Shares the badge's picture on Facebook and, once the post is published, marks the badge
        /// shared on the device. True when it was shared.
        /// </summary>
        protected async Task<bool> ShareBadgeOnFacebook(Badge badge)
        {
            badge.Init();
            var status = await DependencyService.Get<IFacebookHelper>().ShareLinkAsync(badge.ShareImageUri);
            if (status != FacebookActionStatus.Completed)
            {
                if (status == FacebookActionStatus.Error)
                {
                    DisplayErrorAlert(ShareBadgeErrorText);
                }
                return false;
            }

            badge.SetShared();
            if (badge is FacSimileBadge facSimileBadge)
            {
                await new FacSimileBadgeRepository(App.Database).UpdateSharedAsync(facSimileBadge);
            }
            else
            {
                await new TopicBadgeRepository(App.Database).UpdateSharedAsync((TopicsBadge)badge);
            }
            return true;
        }

        /// <summary>
        /// The tap on a badge of the badge pages: once shared, its Facebook icon turns to colour.
        /// </summary>
        protected async Task ShareBadgeView(BadgeView badgeView)
        {
            if (IsBusy)
            {
                return;
            }
            try
            {
                IsBusy = true;
                if (await ShareBadgeOnFacebook(badgeView.Badge))
                {
                    badgeView.UpdateFacebookImageStatus();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
