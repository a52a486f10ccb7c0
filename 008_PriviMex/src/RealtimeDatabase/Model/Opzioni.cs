/*
 * Holds a poll's answer text and answer type, filled from a ParserJson node under the keys
 * testo_risposte and tipo_risposta.
 */
using PriviMex.Util;
namespace PriviMex.RealtimeDatabase.Model
{
	public class Opzioni
	{
		// Non vengono attualmente utilizzate le opzioni.A,B,C,D.	
		public string TestoRisposte { get; set; }
		public long TipoRisposta { get; set; }

		public Opzioni() { }

		public Opzioni(ParserJson OpzioniJSon)
		{
			SetOptionFromSnapShot(OpzioniJSon);
        }

        /// <summary>
        /// A null or non-existing node sets both values to empty text and 0. An existing node sets
        /// only the keys it contains, so a fresh object keeps null text or type 0 for any key that
        /// is absent.
        /// </summary>
        private void SetOptionFromSnapShot(ParserJson opzioniJSon)
        {
            if (opzioniJSon != null && opzioniJSon.Exists())
            {
                if (opzioniJSon.ChildExist("testo_risposte"))
                    TestoRisposte = opzioniJSon.GetStringValue("testo_risposte");

                if (opzioniJSon.ChildExist("tipo_risposta"))
                    TipoRisposta = opzioniJSon.GetIntValue("tipo_risposta");
            }
            else
            {
                TestoRisposte = "";
                TipoRisposta = 0;
            }
        }
    }
}
