/*
 * Base class for stored badges. Subclasses choose their image paths from their own grade fields,
 * while this class holds the shared progress values and the sharing and conquest flags, which are
 * stored as 0/1 ints.
 */
using SQLite;
using PriviMex.Util;

namespace PriviMex.Model.Entities.Badge
{
    public abstract class Badge
    {

        public int CodeId { get; set; }

        public int Shared { set; get; }

        public float AverageError { get; set; }
        public int IsConquest { set; get; }

        public float PercentageCompleted { set; get; }

        public abstract string GetBadgeImagePath();
        public abstract string GetBadgeSmallImagePath();
        public abstract string GetBadgeShareImagePath();

        /// <summary>
        /// The SQLite mapping skips this property, so a loaded badge has no value here until Init
        /// runs.
        /// </summary>
        [Ignore]
        public string ShareImageUri { get; protected set; }

        public virtual void SetShared()
        {
            Shared = 1;
        }

        public bool IsShared()
        {
            return Shared == 1;
        }

        public bool CanBeShared()
        {
            return IsConquest == 1;
        }

        /// <summary>
        /// Call this after the subclass grade is final, because the share path is read once here.
        /// </summary>
        public virtual void Init()
        {
            ShareImageUri = BaseUri.GetBaseUri() + "/wwwcommon/badge/" + GetBadgeShareImagePath();
        }


    }
}
