/*
 * Book row with a unique composite index on Idb plus Listato; its courses are attached in memory
 * because Corsi is marked Ignore. MakeMessage walks courses and then groups to sum done and total
 * sheets and turns them into a progress text. The other helpers expect Corsi to be set.
 */
using System;
using SQLite;
using Newtonsoft.Json;

namespace PriviMex.Model.Entities
{
    public class Book
    {
        private const string NoSheetsMessage = "Non ci sono schede in questa sezione.";
        private const string PercentCompletedMessage = "% completato";

        [JsonProperty("idb")]
        [Indexed(Name = "BookId", Order = 1, Unique = true)]
        public int Idb { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [Ignore]
        public string Message { get; set; }
        [Indexed(Name = "BookId", Order = 2, Unique = true)]
        public int Listato { get; set; }

        [Ignore]
        [JsonProperty("corsi")]
        public Corso[] Corsi { get; set; }

        /// <summary>
        /// Float counters keep the division from being an integer division. For example, 3 done of
        /// 8 total gives 0.375, which rounds to 38, so Message becomes "38% completato". With null
        /// Corsi or zero sheets the fixed no-sheets text is used instead.
        /// </summary>
        public void MakeMessage()
        {
            float doneSheetsCount = 0;
            float totalSheetsCount = 0;

            if(Corsi != null)
            {
                foreach (var corso in Corsi)
                {
                    corso.CalculateSheetsCount(ref doneSheetsCount, ref totalSheetsCount);
                }
            }
            
            if (totalSheetsCount > 0)
            {
                var division = doneSheetsCount / totalSheetsCount;
                Message = Math.Round(division * 100).ToString() + PercentCompletedMessage;
            }
            else
            {
                Message = NoSheetsMessage;
            }
        }

        public bool HasMoreThanOneCourse() => Corsi.Length > 1;

        /// <summary>
        /// The id is a position in the Corsi array, and an out-of-range value throws.
        /// </summary>
        public Corso GetCourse(int id) => Corsi[id];

        /// <summary>
        /// Unlike MakeMessage, this method does not check Corsi for null. It adds up each course's
        /// own sheet count.
        /// </summary>
        public int GetSheetsCount()
        {
            int count = 0;
            foreach (var corso in Corsi)
            {
                count = count + corso.GetSheetsCount();
            }

            return count;
        }
    }
}
