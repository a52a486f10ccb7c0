/*
 * Holds one listing as read from JSON and stored in SQLite, keyed by its IDListato. Lingue holds
 * language ids; it comes only from JSON and is ignored by SQLite. SetLanguages can refill it from
 * Lingua rows, and LanguagesCount reports its size.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace PriviMex.Model.Entities
{
	public class Listato
	{
		// json and sqlite value
		[PrimaryKey]
		[JsonProperty("IDListato")]
		public int Id { get; set; }

		// json value
		[JsonProperty("Nome")]
		public string Nome { get; set; }

		// json value
		[JsonProperty("Kid")]
		public int Kid { get; set; }

		// json value
		[JsonProperty("VerData")]
		public int VerData { get; set; }

		// json value
		[JsonProperty("ListType")]
		public int ListType { get; set; }

		// json value
		[JsonProperty("ListPlugin")]
		public int ListPlugin { get; set; }

		// json value
		[JsonProperty("LastVerData")]
		public int LastVerData { get; set; }

		[JsonProperty("WDescr")]
		public string WDescr { get; set; }

		[JsonProperty("WTitle")]
		public string WTitle { get; set; }

		// json value
		[Ignore]
		[JsonProperty("Lingue")]
		public int[] Lingue { get; set; }

		// languages
		public void SetLanguages(List<Lingua> languages)
		{
			// Replaces any previous ids with one slot per Lingua, in list order, so an empty list
			// gives an empty array.
			Lingue = new int[languages.Count];

			var index = 0;

			foreach (var language in languages)
			{
				Lingue[index++] = language.IdLingua;
			}
		}

		public int LanguagesCount()
		{
			// Treats a missing array as no languages.
			if (Lingue == null) return 0;
			return Lingue.Length;
		}
	}
}
