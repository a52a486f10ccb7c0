using System.Collections.Generic;
using System.Threading.Tasks;
using PriviMex.Model.Entities.Badge;
using PriviMex.Services;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The fac-simile medals of the active code, oldest first: the last one is the medal in
    /// progress. A conquered medal can be shared on Facebook.
    /// </summary>
    public class BadgeFacSimileViewModel : BaseViewModel
    {
        private const string BadgeFacSimileTitle = "Medaglie";

        private Command _shareBadgeCommand;

        public BadgeFacSimileViewModel()
        {
            Title = BadgeFacSimileTitle;
        }

        public List<FacSimileBadge> Badges { get; private set; } = new List<FacSimileBadge>();

        public Command ShareBadgeCommand
        {
            get { return _shareBadgeCommand ?? (_shareBadgeCommand = new Command<BadgeView>(async (badgeView) => await ShareBadgeView(badgeView))); }
        }

        public async Task LoadBadges()
        {
            Badges = await new BadgeService(App.Database).GetFacSimileBadges(App.Candidate.CodiceAttivo);
        }
    }
}
