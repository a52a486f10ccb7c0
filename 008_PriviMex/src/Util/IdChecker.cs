/*
 * Holds a candidate id and an active code id and derives a candidate type and a validity flag from
 * them.
 */
using PriviMex.Model.Entities.Candidate;

namespace PriviMex.Util
{
    public class IdChecker
    {
        public int CandidateId { get; set; }
        public int ActiveCodeId { get; set; }

        public ECandidateType CandidateType
        {
            get
            {
                // Only zero counts as Demo, so a negative id such as -3 reports Full even though
                // Valid is then false.
                if (CandidateId != 0)
                    return ECandidateType.Full;
                else
                    return ECandidateType.Demo;
            }
        }

        public bool Valid => CandidateId >= 0 && ActiveCodeId >= 0;
    }
}
