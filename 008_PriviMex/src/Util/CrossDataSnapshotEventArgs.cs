/*
 * Event payload carrying one CrossDataSnapshot, which is set at construction and read-only
 * afterwards.
 */
namespace PriviMex.Util
{
    public class CrossDataSnapshotEventArgs : System.EventArgs
    {
        public CrossDataSnapshot CrossDataSnapshot { get; }

        public CrossDataSnapshotEventArgs(CrossDataSnapshot crossDataSnapshot)
        {
            CrossDataSnapshot = crossDataSnapshot;
        }
    }
}
