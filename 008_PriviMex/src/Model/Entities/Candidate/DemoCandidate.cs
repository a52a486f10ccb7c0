using PriviMex.Data;
using PriviMex.Services.Interface;

namespace PriviMex.Model.Entities.Candidate
{
    /// <summary>
    /// A learner trying the app: the demo sheets of the listing (those marked Prova), the demo
    /// media and the driving-school search, without badges.
    /// </summary>
    public class DemoCandidate : BaseCandidate
    {
        /// <summary>
        /// The wizard's learner keeps the name typed there, stored with the demo learner.
        /// </summary>
        public DemoCandidate(SDatabase db, IMobileMgrService mobileMgrService, string username = null) : base(db, mobileMgrService)
        {
            _username = username;
        }

        public override bool HasDravofenBooks()
        {
            return true;
        }

        public override bool HasBadge()
        {
            return false;
        }

        protected override bool IsDemoMode()
        {
            return true;
        }
    }
}
