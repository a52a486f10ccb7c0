using System.Collections.Generic;
using System.Threading.Tasks;
using PriviMex.Model.Entities.Badge;
using PriviMex.Services;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The topic belts of the active code, level 1 first; a belt is conquered by doing its
    /// share of the topic sheets. A conquered belt can be shared on Facebook.
    /// </summary>
    public class BadgeTopicsViewModel : BaseViewModel
    {
        private const string BadgeTopicsTitle = "Cinture";

        private Command _shareBadgeCommand;

        public BadgeTopicsViewModel()
        {
            Title = BadgeTopicsTitle;
        }

        public List<TopicsBadge> Badges { get; private set; } = new List<TopicsBadge>();

        public Command ShareBadgeCommand
        {
            get { return _shareBadgeCommand ?? (_shareBadgeCommand = new Command<BadgeView>(async (badgeView) => await ShareBadgeView(badgeView))); }
        }

        public async Task LoadBadges()
        {
            Badges = await new BadgeService(App.Database).GetTopicsBadges(App.Candidate.CodiceAttivo);
        }
    }
}
