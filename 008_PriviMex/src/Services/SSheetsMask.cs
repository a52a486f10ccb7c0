namespace PriviMex.Services
{
    /// <summary>
    /// Reads the per-sheet mask the server sends with a code (Codice.SchedeMask, base64). Byte n
    /// describes the sheet whose IdsLw is n: bit 0 enabled, bit 1 done, bit 2 passed (idoneo),
    /// bits 4-7 how many times it was done. A sheet beyond the end of the mask is neither enabled
    /// nor done.
    /// </summary>
    public class SSheetsMask
    {
        private const int EnabledBit = 0x01;
        private const int DoneBit = 0x02;
        private const int SuitableBit = 0x04;
        private const int CountShift = 4;

        private readonly byte[] _mask;
        private readonly int _ripete;

        public SSheetsMask(byte[] mask, int ripete)
        {
            _mask = mask ?? new byte[0];
            _ripete = ripete;
        }

        public bool GetEnabled(int idsLw)
        {
            return (Get(idsLw) & EnabledBit) != 0;
        }

        public bool GetDone(int idsLw)
        {
            return (Get(idsLw) & DoneBit) != 0;
        }

        public bool GetSuitable(int idsLw)
        {
            return (Get(idsLw) & SuitableBit) != 0;
        }

        /// <summary>
        /// Without repetition (ripete 0) a done sheet counts once, whatever the count bits hold.
        /// </summary>
        public int GetCount(int idsLw)
        {
            if (!GetDone(idsLw))
            {
                return 0;
            }
            if (_ripete <= 0)
            {
                return 1;
            }
            return Get(idsLw) >> CountShift;
        }

        private int Get(int idsLw)
        {
            if (idsLw < 0 || idsLw >= _mask.Length)
            {
                return 0;
            }
            return _mask[idsLw];
        }
    }
}
