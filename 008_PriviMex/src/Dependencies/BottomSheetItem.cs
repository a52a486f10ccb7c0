namespace PriviMex.Dependencies
{
    /// <summary>
    /// One entry of the bottom sheet: a title, its detail text, the name of its picture and the
    /// licence type (Kid) it is meant for.
    /// </summary>
    public class BottomSheetItem
    {
        public EKid Kid { get; set; }

        public string Image { get; set; }

        public string Title { get; set; }

        public string Detail { get; set; }

        /// <summary>
        /// The licence type as the integer the active code gives, for comparing with it.
        /// </summary>
        public int GetKid()
        {
            return (int)Kid;
        }
    }
}
