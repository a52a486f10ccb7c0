using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
	/// <summary>
	/// One answered item of a sheet as exchanged in JSON, tied locally to its sheet by SheetId.
	/// </summary>
	public class Quiz
	{
		// local value
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }


		// json value
		[JsonProperty("id")]
		public long IdQeStatQuiz { get; set; }

        // json value; -1 means not answered
		[JsonProperty("e")]
		public int EsitoX { get; set; }

        // json value
		[JsonProperty("q")]
		public int QuestionIndex { get; set; }

        // json value: -1 means not answered
		[JsonProperty("a")]
		public int AnswerIndex { get; set; }

        // local value
		public int SheetId { get; set; }

		public ERisposta GetResult()
		{
			// Only 3 and 4 map to an outcome; 1 and any other value, including -1, read as no
			// answer.
			if (EsitoX == 1)
				return ERisposta.Nessuna;
			if (EsitoX == 3)
				return ERisposta.Corretta;
			if (EsitoX == 4)
				return ERisposta.Errata;

			return ERisposta.Nessuna;
		}
	}
}
