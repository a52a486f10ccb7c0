/*
 * Grades a badge across seven levels of topic sheets. Config sets one interval from the sheet
 * total, shared by all instances. Update then measures errors and progress for the current Level
 * against that interval. The path methods map Level to one of seven image sets. Config must run
 * before Update, because until then the interval is 0 and the divisions give infinity or NaN.
 */
using SQLite;
using PriviMex.Util;

namespace PriviMex.Model.Entities.Badge
{
    public class TopicsBadge : Badge
    {

        /// <summary>
        /// This field is static, so every TopicsBadge instance uses the value from the latest
        /// Config call.
        /// </summary>
        public static int TopicsBadgeInterval;

        private const string Level1ImagePath = "level_1.png";
        private const string Level2ImagePath = "level_2.png";
        private const string Level3ImagePath = "level_3.png";
        private const string Level4ImagePath = "level_4.png";
        private const string Level5ImagePath = "level_5.png";
        private const string Level6ImagePath = "level_6.png";
        private const string Level7ImagePath = "level_7.png";

        private const string Level1SmallImagePath = "level_1_small.png";
        private const string Level2SmallImagePath = "level_2_small.png";
        private const string Level3SmallImagePath = "level_3_small.png";
        private const string Level4SmallImagePath = "level_4_small.png";
        private const string Level5SmallImagePath = "level_5_small.png";
        private const string Level6SmallImagePath = "level_6_small.png";
        private const string Level7SmallImagePath = "level_7_small.png";

        private const string Level1ShareImagePath = "level_1_share.png";
        private const string Level2ShareImagePath = "level_2_share.png";
        private const string Level3ShareImagePath = "level_3_share.png";
        private const string Level4ShareImagePath = "level_4_share.png";
        private const string Level5ShareImagePath = "level_5_share.png";
        private const string Level6ShareImagePath = "level_6_share.png";
        private const string Level7ShareImagePath = "level_7_share.png";

        public const int Levels = 7;
        /// <summary>
        /// Level is 1-based; the path methods map levels 1 to 6 to their own images and any other
        /// value to level 7.
        /// </summary>
        public int Level { set; get; }

        public TopicsBadge()
        {

        }

        /// <summary>
        /// Integer division drops the remainder. For example, 30 sheets gives an interval of 4, and
        /// the last 2 sheets fall outside every level. With fewer than 7 sheets the interval is 1.
        /// </summary>
        public static void Config(int topicSheetsCount)
        {
            TopicsBadgeInterval = System.Math.Max(1, topicSheetsCount / Levels);
        }

        /// <summary>
        /// This method compute the Topics badge values.
        /// </summary>
        public bool Update(int errorCount, int count)
        {

            // Average errors per sheet of one interval; for example, 6 errors with an interval of
            // 4 give 1.5.
            float average = (float)errorCount / TopicsBadgeInterval;
            AverageError = average;

            // Sheets that belong to earlier levels. With an interval of 4 and Level 3 this is 8,
            // so a count of 10 gives (25 × 2) / 100 = 0.5, and a count of 12 gives 1.0 and
            // conquers the level.
            float countAhead = TopicsBadgeInterval * (Level - 1);
            // This equals (count − countAhead) / interval. It is negative when count is below the
            // level's start, and it goes above 1 past the level's end.
            PercentageCompleted = ((100f / TopicsBadgeInterval) * (count - countAhead)) / 100f;

            if (PercentageCompleted >= 1)
            {
                // Nothing here clears IsConquest, so a conquered badge keeps returning true.
                IsConquest = 1;
            }

            return IsConquest == 1;
        }

        public override string GetBadgeImagePath()
        {
            switch (Level)
            {
                case 1:
                    return Level1ImagePath;
                case 2:
                    return Level2ImagePath;
                case 3:
                    return Level3ImagePath;
                case 4:
                    return Level4ImagePath;
                case 5:
                    return Level5ImagePath;
                case 6:
                    return Level6ImagePath;
                // Level 7 and any value outside 1 to 6, including 0, fall through to the last
                // image.
                default:
                    return Level7ImagePath;
            }
        }

        public override string GetBadgeSmallImagePath()
        {
            switch (Level)
            {
                case 1:
                    return Level1SmallImagePath;
                case 2:
                    return Level2SmallImagePath;
                case 3:
                    return Level3SmallImagePath;
                case 4:
                    return Level4SmallImagePath;
                case 5:
                    return Level5SmallImagePath;
                case 6:
                    return Level6SmallImagePath;
                default:
                    return Level7SmallImagePath;
            }
        }


        public override string GetBadgeShareImagePath()
        {
            switch (Level)
            {
                case 1:
                    return Level1ShareImagePath;
                case 2:
                    return Level2ShareImagePath;
                case 3:
                    return Level3ShareImagePath;
                case 4:
                    return Level4ShareImagePath;
                case 5:
                    return Level5ShareImagePath;
                case 6:
                    return Level6ShareImagePath;
                default:
                    return Level7ShareImagePath;
            }
        }


    }
}
