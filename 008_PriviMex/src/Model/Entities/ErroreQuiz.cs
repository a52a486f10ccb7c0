/*
 * Holds a title, a body text and two translation strings.
 */
namespace PriviMex.Model.Entities
{
	public class ErroreQuiz
	{
		public string Titolo { get; set; }
		public string Corpo { get; set; }
		public string Traduzione { get; set; }
		public string TraduzioneOk { get; set; }
	}
}
