/*
 * Grades a badge over a fixed block of five facsimile resolutions. Update turns the error and
 * resolution counts into an average, a medal tier and a completion fraction. The three path
 * methods map that tier to gold, silver or bronze images. Reset clears the progress fields before
 * a new block starts. Only Update raises the conquest flag, and only Reset clears it.
 */
using System;
using SQLite;
using PriviMex.Util;

namespace PriviMex.Model.Entities.Badge
{
    public class FacSimileBadge : Badge
    {

        public const int FacSimileBadgeInterval = 5;

        private const string GoldMedalImagePath = "gold_medal.png";
        private const string SilverMedalImagePath = "silver_medal.png";
        private const string BronzeMedalImagePath = "bronze_medal.png";

        private const string GoldMedalSmallImagePath = "gold_medal_small.png";
        private const string SilverMedalSmallImagePath = "silver_medal_small.png";
        private const string BronzeMedalSmallImagePath = "bronze_medal_small.png";

        private const string GoldMedalShareImagePath = "gold_medal_share.png";
        private const string SilverMedalShareImagePath = "silver_medal_share.png";
        private const string BronzeMedalShareImagePath = "bronze_medal_share.png";

        /// <summary>
        /// Inclusive upper bounds on the average errors per facsimile for gold and silver; any
        /// higher average is bronze.
        /// </summary>
        private const int GoldMedalMaxAverageError = 1;
        private const int SilverMedalMaxAverageError = 2;


        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Medal tier: 0 is gold, 1 is silver, and the path methods treat any other value as
        /// bronze.
        /// </summary>
        public int Type { set; get; }

        public FacSimileBadge()
        {

        }

        /// <summary>
        /// Id and the shared flag are left as they are, so the same row can be reused for the next
        /// block.
        /// </summary>
        public void Reset()
        {
            AverageError = 0;
            Type = 0;
            PercentageCompleted = 0;
            IsConquest = 0;
        }

        /// <summary>
        /// This method compute the Facsimile badge values.
        /// </summary>
        public bool Update(int errorCount, int count)
        {

            // The badge should be assigned for five Facsimiles resolutions. 
            // The badge type is based on the average of errors made per Facsimile. 

            float average = (float)errorCount / FacSimileBadgeInterval;
            AverageError = average;

            // Example: 7 errors give 7 / 5 = 1.4, which is above 1 but within 2, so Type becomes 1
            // (silver). The tier is recomputed on every call, even after the badge is conquered.
            if (average <= GoldMedalMaxAverageError)
            {
                Type = 0;
            }
            else if (average <= SilverMedalMaxAverageError)
            {
                Type = 1;
            }
            else
            {
                Type = 2;
            }
            // This is a fraction, not a percent: 3 resolutions give 0.6, and 5 or more give at
            // least 1.
            PercentageCompleted = ((float)count / (float)FacSimileBadgeInterval);

            if (PercentageCompleted >= 1)
            {
                IsConquest = 1;
            }

            // Once set, IsConquest stays 1 even on later calls with a lower count, so this keeps
            // returning true until Reset.
            return IsConquest == 1;
        }

        public override string GetBadgeImagePath()
        {
            if (Type == 0)
            {
                return GoldMedalImagePath;
            }
            else if (Type == 1)
            {
                return SilverMedalImagePath;
            }
            else
            {
                return BronzeMedalImagePath;
            }
        }

        public override string GetBadgeSmallImagePath()
        {
            if (Type == 0)
            {
                return GoldMedalSmallImagePath;
            }
            else if (Type == 1)
            {
                return SilverMedalSmallImagePath;
            }
            else
            {
                return BronzeMedalSmallImagePath;
            }
        }

        public override string GetBadgeShareImagePath()
        {
            if (Type == 0)
            {
                return GoldMedalShareImagePath;
            }
            else if (Type == 1)
            {
                return SilverMedalShareImagePath;
            }
            else
            {
                return BronzeMedalShareImagePath;
            }
        }


    }
}
