/*
 * Candidate account kind, Demo or Full, with Demo as the zero default.
 */
namespace PriviMex.Model.Entities.Candidate
{
    public enum ECandidateType
    {
        Demo,
        Full
    }
}
