/*
 * Holds one quiz sheet's row of integer fields and reads its flags, treating any value above zero
 * as true.
 */
using System;

namespace PriviMex.Util
{
    public class SheetItem
    {
        public int Id { get; set; }
        public int Fatta { get; set; }
        public int Idoneo { get; set; }
        public int Count { get; set; }
        public int Idb { get; set; }
        public int Idg { get; set; }
        public int Idc { get; set; }
        public int Errori { get; set; }
        public int Saltate { get; set; }
        public int Abilitata { get; set; }
        public string NomeGruppo { get; set; }
        public string NumGruppo { get; set; }
        public int Prova { get; set; }

        public bool IsDone()
        {
            return Fatta > 0;
        }

        public bool IsRight()
        {
            return Idoneo > 0;
        }

        public bool IsEnabled(bool isDemo)
        {
            return isDemo ? Prova > 0 : Abilitata > 0;
        }

        /// <summary>
        /// False only when the sheet is done and Count is 4 or more: Fatta 1 with Count 3 gives
        /// true, and Fatta 0 gives true whatever Count is.
        /// </summary>
        public bool CanRepeat()
        {
            if ((Fatta > 0) && (Count < 4))
                return true;
            return (Fatta > 0) && (Count >= 4) ? false : true;
        }

        /// <summary>
        /// Falls back to the one-based position when NomeGruppo is null or blank, so index 0 gives
        /// "1"; otherwise it returns NomeGruppo followed by NumGruppo.
        /// </summary>
        public string GetName(int index)
        {
            if (NomeGruppo == null)
                return (index + 1).ToString();
            return !NomeGruppo.Trim().Equals(String.Empty) ? NomeGruppo + NumGruppo : (index + 1).ToString();
        }
    }
}
