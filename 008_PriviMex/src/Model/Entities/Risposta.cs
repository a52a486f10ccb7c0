/*
 * Holds one answer of a question. The text, correctness flag, strike-out marker, and image and
 * comment ids come from JSON, and the answer is keyed in SQLite by listing, language and question.
 * Runtime-only fields track the review outcome. LoadAnswerWhenSheetIsAlreadyDone restores Esito
 * and, in double mode, the value given and the value expected. The comment getters then reveal
 * content only for answers whose Esito is Errata, and an optional RisposteConErrore marker selects
 * the warning icon.
 */
using Newtonsoft.Json;
using SQLite;
using PriviMex.Util;

namespace PriviMex.Model.Entities
{
	public class Risposta
    {
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

        // json value
		[JsonProperty("aswx")]
		public int IdRisposta { get; set; }

		// traditional keys
		public int Listato { get; set; }
        public int Lingua { get; set; }
        public int IdDomanda { get; set; }

        // json values
		[JsonProperty("es")]
		public int RispostaEsatta { get; set; }
        [JsonProperty("dp")]
        public int Depennato { get; set; }
        [JsonProperty("r2")]
        public string Text { get; set; }

        // local value
        [Ignore]
        public string Traduction { get; set; }
		
        // local value
		[Ignore]
		public ERisposta Esito { get; set; }

		// image number, historically called DisegnoIndex
		[JsonProperty("numdis")]
		public int IdImmagine { get; set; }

        // json value
		[JsonProperty("extra")]
		public int Extra { get; set; }

        // json value
		[JsonProperty("cm")]
		public string Commento { get; set; }

        // json value
        [JsonProperty("errtxt")]
        [Ignore]
        public RisposteConErrore RisposteConErrore { get; set; }
        // local value
        [Ignore]
        public string CommentoPerScheda { get; set; }

        // json value
        [JsonProperty("ndc")]
        public int IdImmagineCommento { get; set; }

        // local value
        [Ignore]
        public ERisposta RispostaData { get; set; }
        
        // local value
		[Ignore]
		public ERisposta RispostaCorretta { get; set; }

		public string GetAnswerText()
		{
			return Text;
		}

		public bool IsDepennato()
		{
			return Depennato > 0;
		}

		public string GetAnswerTraduction()
		{
			return Traduction;
		}

		public int GetImageId()
		{
			return IdImmagine;
		}

		/// <summary>
		/// In double mode each answer gets both the value given (RispostaData) and the expected one
		/// (RispostaCorretta). Single mode stores only Esito.
		/// </summary>
		public void LoadAnswerWhenSheetIsAlreadyDone(ERisposta result, bool isDoubleMode)
		{
			if (isDoubleMode)
				LoadAnswerWhenSheetIsAlreadyDoneWithDoubleMode(result);
			else
				LoadAnswerWhenSheetIsAlreadyDoneWithSingleMode(result);
		}

        public bool IsTheRightAnswer()
        {
            // Only a RispostaEsatta of exactly 1 counts as right.
            if (RispostaEsatta == 1)
                return true;

            return false;
        }

        private void LoadAnswerWhenSheetIsAlreadyDoneWithSingleMode(ERisposta result)
		{
			Esito = result;
		}

		private void LoadAnswerWhenSheetIsAlreadyDoneWithDoubleMode(ERisposta result)
		{
			Esito = result;

			// Corretta means the given value matched the key, so given and expected are equal. For
			// example, a right answer gets Vero for both.
			if (result.Equals(ERisposta.Corretta))
			{
				if (IsTheRightAnswer())
				{
					RispostaData = ERisposta.Vero;
					RispostaCorretta = ERisposta.Vero;
				}
				else
				{
					RispostaData = ERisposta.Falso;
					RispostaCorretta = ERisposta.Falso;
				}
			}
			else if (result.Equals(ERisposta.Errata))
			{
				// Errata means the given value was the opposite of the expected one. For example,
				// a right answer gets Falso given and Vero expected.
				if (IsTheRightAnswer())
				{
					RispostaData = ERisposta.Falso;
					RispostaCorretta = ERisposta.Vero;
				}
				else
				{
					RispostaData = ERisposta.Vero;
					RispostaCorretta = ERisposta.Falso;
				}
			}
			else
			{
				// Any other result, such as Nessuna, is recorded as Errata with no given answer,
				// and RispostaCorretta keeps its previous value.
				Esito = ERisposta.Errata;
				RispostaData = ERisposta.Nessuna;
			}
		}

		public void Reset()
		{
			RispostaData = ERisposta.Nessuna;
		}

		public void StoreAnswer(ERisposta answer)
		{
			RispostaData = answer;
		}

		public ERisposta GetStoredAnswer()
		{
			return RispostaData;
		}

		public string GetCommentText(int answerIndex)
		{
			// The per-sheet comment is returned only for a wrong outcome; any other outcome gives
			// an empty string.
			if (Esito == null)
				return string.Empty;
			if (!Esito.Equals(ERisposta.Errata))
				return string.Empty;
			return CommentoPerScheda;
		}
		
		public string GetCommentForReview(int answerIndex)
		{
			if (Esito == null)
				return string.Empty;
			if (!Esito.Equals(ERisposta.Errata))
				return string.Empty;
			// In review mode the general Commento is returned, passed through FirstCharToUpper.
			return Commento.FirstCharToUpper();
		}

		public int GetCommentImage(int answerIndex)
		{
			if (Esito == null)
				return 0;
			if (!Esito.Equals(ERisposta.Errata))
				return 0;

			// Returns 0 instead of the comment image id unless Esito is Errata.
			return IdImmagineCommento;
		}

        public bool HasErrTra()
        {
            if (this.RisposteConErrore == null)
            {
                return false;
            }
            return true;
        }

        public string GetErrTraImageSource()
        {
            // A missing marker and level 2 share err_lvl_2.png, and levels 3 and 4 have their own
            // files. Any other level, including 0 or 1, falls through to err_lvl_5.png.
            if (this.RisposteConErrore == null)
            {
                return "err_lvl_2.png";
            }
            if (this.RisposteConErrore.ErrorLevel == 2)
            {
                return "err_lvl_2.png";
            }
            if (this.RisposteConErrore.ErrorLevel == 3)
            {
                return "err_lvl_3.png";
            }
            if (this.RisposteConErrore.ErrorLevel == 4)
            {
                return "err_lvl_4.png";
            }
            else
            {
                return "err_lvl_5.png";
            }
        }
    }
}
