/*
 * Holds a two-part version, parsed from "major.minor" text or given directly, and compares one
 * part at a time against another version. Text that is not exactly two dot-separated parts leaves
 * both numbers at 0, and a part that is not an integer becomes 0. So "1.2" gives 1.2, "1.x" gives
 * 1.0 and "1.2.3" gives 0.0.
 */
using System;

namespace PriviMex.RealtimeDatabase
{
    public class VersioneAulaInterattiva
    {
        public int MinorNumber { get; }
        
        public int MajorNumber { get; }

        public VersioneAulaInterattiva(string version)
        {
            string[] numbers = version.Split('.');
            if (numbers.Length == 2)
            {
                MajorNumber = ParseVersion(numbers[0]);
                MinorNumber = ParseVersion(numbers[1]);
            }
        }

        /// <summary>
        /// Arguments come minor first, then major.
        /// </summary>
        public VersioneAulaInterattiva(int minor, int major)
        {
            MinorNumber = minor;
            MajorNumber = major;
        }

        public VersioneAulaInterattiva()
        {
        }

        private int ParseVersion(string versioneAula)
        {
            if (int.TryParse(versioneAula, out var result))
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Compares major numbers only; minor numbers play no part in the result.
        /// </summary>
        public bool VersioneMajorMaggiore(VersioneAulaInterattiva versioneApp)
        {
            return MajorNumber > versioneApp.MajorNumber;
        }
        
        public bool VersioneMinorMaggiore(VersioneAulaInterattiva versioneApp)
        {
            return MinorNumber > versioneApp.MinorNumber;
        }
    }
}
