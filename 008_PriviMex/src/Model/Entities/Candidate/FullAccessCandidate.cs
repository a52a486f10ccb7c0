using PriviMex.Data;
using PriviMex.Services.Interface;

namespace PriviMex.Model.Entities.Candidate
{
    /// <summary>
    /// A learner with an account and, usually, an access code: the books of the code's listing,
    /// badges, the school's quizzes and statistics.
    /// </summary>
    public class FullAccessCandidate : BaseCandidate
    {
        public FullAccessCandidate(SDatabase db, IMobileMgrService mobileMgrService) : base(db, mobileMgrService)
        {
        }

        /// <summary>
        /// The books come with an access code; without one (id 0) only the school's quizzes remain.
        /// </summary>
        public override bool HasDravofenBooks()
        {
            return CodiceAttivo != null && CodiceAttivo.IdCodice > 0;
        }

        public override bool HasBadge()
        {
            return HasDravofenBooks();
        }

        protected override bool IsDemoMode()
        {
            return false;
        }
    }
}
