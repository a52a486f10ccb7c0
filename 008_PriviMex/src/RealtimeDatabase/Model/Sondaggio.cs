/*
 * Represents a poll question with its answer options, correct-answer index and the candidate's
 * sent answer, built from a ParserJson node or reset to an empty state.
 */
using PriviMex.Util;

namespace PriviMex.RealtimeDatabase.Model
{
	public class Sondaggio
	{
		/// <summary>
		/// Two polls are equal when their question texts match, and no other field is compared;
		/// this overloads object.Equals rather than overriding it.
		/// </summary>
		public bool Equals(Sondaggio sondaggio)
		{
			if (sondaggio == null)
				return false;
			return sondaggio.TestoDomanda == TestoDomanda;
		}

		public string TestoDomanda { get; set; }
		public Opzioni Opzioni { get; set; }
		public Risposta Risposta { get; set; }
		public long CorrectAnswerIndex { get; set; }

		public Sondaggio() { }

		public Sondaggio(ParserJson SondaggioJSon)
		{
			SetSondaggioFromJSON(SondaggioJSon);
		}
		private void SetSondaggioFromJSON(ParserJson sondaggioJSon)
		{
			if (sondaggioJSon != null && sondaggioJSon.Exists())
			{
				if (sondaggioJSon.ChildExist("idx_risposta_corretta"))
					CorrectAnswerIndex = sondaggioJSon.GetIntValue("idx_risposta_corretta");

				if (sondaggioJSon.ChildExist("testo_domanda"))
					TestoDomanda = sondaggioJSon.GetStringValue("testo_domanda");

                // Opzioni is built even when possibili_risposte is absent; a null or non-existing
                // child makes it fall back to empty text and type 0.
                Opzioni = new Opzioni(sondaggioJSon.Child("possibili_risposte"));
            }
			else
			{
				SondaggioVuoto();
            }
        }

		public void SondaggioVuoto()
		{
			// -1 marks that no correct answer is set.
			CorrectAnswerIndex = -1;
			TestoDomanda = "";
			Opzioni = new Opzioni { TestoRisposte = "", TipoRisposta = 0 };
		}

		public int GetSentAnswerIndex()
		{
			int sentAnswerIndex = -1;
			if (Risposta != null) {
				// Maps the stored outcome to an index: true gives 0, false gives 1, and a missing
				// Risposta leaves -1.
				sentAnswerIndex = Risposta.Esito ? 0 : 1; 
			}
			return sentAnswerIndex;
		}
    }
}
