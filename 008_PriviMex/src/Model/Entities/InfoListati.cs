/*
 * Deserializes a JSON object whose _listati array becomes ListingList of Listato entries.
 */
using Newtonsoft.Json;

namespace PriviMex.Model.Entities
{
	public class InfoListati
	{
		[JsonProperty("_listati")]
		public Listato[] ListingList { get; set; }

		public static InfoListati ToObject(string json)
		{
			return JsonConvert.DeserializeObject<InfoListati>(json);
		}
	}
}
