/*
 * Holds one sheet's right, skipped and wrong answer counters, all starting at zero, which
 * SheetReview reads.
 */
namespace PriviMex.Model.Entities.Sheet
{
    public class SheetStatistics
    {
        public int Right { get; set; }

        public int Jumped { get; set; }

        public int Wrong { get; set; }

        public SheetStatistics()
        {
            Jumped = 0;
            Right = 0;
            Wrong = 0;
        }
    }
}
