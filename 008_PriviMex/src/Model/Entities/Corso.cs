/*
 * Course row keyed by a unique index over Idb, Idc and Listato; its groups are attached in memory.
 * Build copies the book and listing ids from its parent Book and sets Idc. The counting methods
 * forward to each Gruppo.
 */
using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
    public class Corso
    {
        [Indexed(Name = "CourseId", Order = 1, Unique = true)]
        public int Idb { get; set; }
        [Indexed(Name = "CourseId", Order = 2, Unique = true)]
        public int Idc { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("iconacorso")]
        public int IconaCorso { get; set; }
        [Indexed(Name = "CourseId", Order = 3, Unique = true)]
        public int Listato { get; set; }

        [Ignore]
        [JsonProperty("gruppi")]
        public Gruppo[] Gruppi { get; set; }

        /// <summary>
        /// Idc takes the caller's id, so the composite key stays unique within one book and listing
        /// only when callers pass distinct ids.
        /// </summary>
        public void Build(Book book, int id)
        {
            Idb = book.Idb;
            Idc = id;
            Listato = book.Listato;
        }

        /// <summary>
        /// Gruppi must be non-null. Totals are added into the caller's ref variables and never
        /// reset here, so one pair of counters can gather a whole book.
        /// </summary>
        public void CalculateSheetsCount(ref float sheetDone, ref float totalSheet)
        {
            foreach(var gruppo in Gruppi)
            {
                gruppo.CalculateSheetsCount(ref sheetDone, ref totalSheet);
            }
        }

        public int GetSheetsCount()
        {
            int count = 0;
            foreach (var gruppo in Gruppi)
            {
                count = count + gruppo.GetSheetsCount();
            }

            return count;
        }
    }
}
