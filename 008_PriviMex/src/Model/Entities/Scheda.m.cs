/*
 * Describes one quiz sheet that is stored in a SQLite table and read from JSON through the short
 * keys on its properties. Properties without a JsonProperty attribute map by their own names. The
 * quiz array lives only in memory and is filled by SetQuiz. ToJson packs that array with the
 * sheet's totals into a reduced payload, and the predicate methods read type codes from Idb,
 * Tipo1, Tipo2 and Fatta.
 */
using Newtonsoft.Json;
using PriviMex.Model.Entities.MobileMgrService;
using SQLite;

namespace PriviMex.Model.Entities
{
    public class Scheda
    {
        /// <summary>
        /// AutoIncrement lets SQLite assign this value on insert, so a new sheet can be inserted
        /// with Id left at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } //identificativo univoco per la scheda
        [JsonProperty("ids_hw")]
        public int IdsHw { get; set; }
        [JsonProperty("ids_lw")]
        public int IdsLw { get; set; }
        [JsonProperty("lst")]
        public int Listato { get; set; }
        [JsonProperty("lng")]
        public int Lingua { get; set; }
        [JsonProperty("lez")]
        public int Lezione { get; set; }
        [JsonProperty("grp")]
        public string NomeGruppo { get; set; }
        [JsonProperty("idb")]
        public int Idb { get; set; }
        [JsonProperty("idc")]
        public int Idc { get; set; }
        [JsonProperty("idg")]
        public int Idg { get; set; }
        [JsonProperty("num")]
        public int NumGruppo { get; set; }
        [JsonProperty("totq")]
        public int TotQuiz { get; set; }
        [JsonProperty("salt")]
        public int Saltate { get; set; }
        [JsonProperty("err")]
        public int Errori { get; set; }
        [JsonProperty("tott")]
        public int Tottime { get; set; }
        public int Abilitata { get; set; }
        public int Idoneo { get; set; }
        [JsonProperty("t1")]
        public int Tipo1 { get; set; }
        [JsonProperty("t2")]
        public int Tipo2 { get; set; }
        [JsonProperty("mxtm")]
        public int MaxTime { get; set; }
        [JsonProperty("tm")]
        public string Data { get; set; }
        [JsonProperty("tit")]
        public string Title64 { get; set; }
        [JsonProperty("ft")]
        public int Fatta { get; set; }
        [JsonProperty("pr")]
        public int Prova { get; set; }
        /// <summary>
        /// Because SQLite skips this array, quizzes are not written with the row and must be set
        /// again after a row is read back.
        /// </summary>
        [Ignore, JsonProperty("qz")] //non salvabile
        public Quiz[] Quiz { get; private set; }
        public int Count { get; set; }
        [JsonProperty("mcrm")]
        public int IdMacroModoQuiz { get; set; }
        public int IdCandidato { get; set; }
        public int IdCodice { get; set; }
        public int Salvata { get; set; }

        /// <summary>
        /// Copies the list into a new array, so later changes to quizList do not reach the sheet; a
        /// null list throws.
        /// </summary>
        public void SetQuiz(System.Collections.Generic.List<Quiz> quizList)
        {
            Quiz = quizList.ToArray();
        }

        /// <summary>
        /// Any positive Fatta counts as done; 0 or a negative value does not.
        /// </summary>
        public bool IsDone()
        {
            return Fatta > 0;
        }

        public bool IsPersonalizzata()
        {
            // An Idb of -1 marks a personalised sheet; IsPersonalizzata and BelongsToADravofenBook
            // are mutually exclusive.
            return Idb == -1;
        }

        /// <summary>
        /// Tipo1 holds one kind at a time: 1, 2, 3 and 5 answer the four checks below, and any
        /// other value, such as 4, answers none of them.
        /// </summary>
        public bool IsFacSimile()
        {
            return Tipo1 == 1;
        }

        public bool IsArgomento()
        {
            return Tipo1 == 2;
        }

        public bool IsSegnalata()
        {
            return Tipo1 == 3;
        }

        /// <summary>
        /// Tipo2 is independent of Tipo1: 0 satisfies this check and 1 satisfies IsVisione, while
        /// other values satisfy neither.
        /// </summary>
        public bool IsFacilitata()
        {
            return Tipo2 == 0;
        }

        public bool IsRipasso()
        {
            return Tipo1 == 5;
        }

        public bool IsVisione()
        {
            return Tipo2 == 1;
        }

        /// <summary>
        /// Idb values below -1, such as -2, satisfy neither this check nor IsPersonalizzata.
        /// </summary>
        public bool BelongsToADravofenBook()
        {
            return Idb >= 0;
        }

        #region JSON

        /// <summary>
        /// Builds a SaveSchede root with exactly one SchedaReduced holding the sheet's date, ids,
        /// language and totals, plus one QuizReduced per quiz (EsitoX and IdQeStatQuiz) in Quiz
        /// order. Quiz must already be set, since a null array throws at Quiz.Length.
        /// </summary>
        public string ToJson()
        {
            var root = new SaveSchede() { Sheets = new SchedaReduced[1] };

            var sheet = new SchedaReduced()
            {
                Date = Data,
                IdsHw = IdsHw,
                IdsLw = IdsLw,
                JumpedAnswers = Saltate,
                Language = Lingua,
                TotalTime = Tottime,
                WrongAnswers = Errori,
            };

            sheet.Quiz = new QuizReduced[Quiz.Length];

            int i = 0;
            foreach (Quiz q in Quiz)
            {
                sheet.Quiz[i++] = new QuizReduced()
                {
                    Esito = q.EsitoX,
                    Id = q.IdQeStatQuiz,
                };
            }

            root.Sheets[0] = sheet;

            return JsonConvert.SerializeObject(root);
        }

        public static Scheda ToObject(string json)
        {
            return JsonConvert.DeserializeObject<Scheda>(json);
        }

        #endregion JSON
    }
}
