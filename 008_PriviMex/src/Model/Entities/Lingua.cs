using SQLite;
using PriviMex.Services;

namespace PriviMex.Model.Entities
{
	/// <summary>
	/// Downloadable language for a listing; IdLingua plus IdListato is unique, and the constructor
	/// fills display names and flag icon.
	/// </summary>
	public class Lingua
	{
		public const string ImmaginePropertyName = "Immagine";
        public const string NomePropertyName = "Nome";
        public const string TraduzionePropertyName = "Traduzione";

		const string ItalianTitle = "Italiano";
		const string GermanTitle = "Tedesco";
		const string GermanTraduction = "Deutsch";
		const string FrenchTitle = "Francese";
		const string FrenchTraduction = "Français";
		const string EnglishTitle = "Inglese";
		const string EnglishTraduction = "English";
		const string SpanishTitle = "Spagnolo";
		const string SpanishTraduction = "Español";
		const string RussianTitle = "Russo";
		const string RussianTraduction = "русский";
		const string ArabicTitle = "Arabo";
		const string ArabicTraduction = "العربية";
		const string ChineseTitle = "Cinese";
		const string ChineseTraduction = "中国";

		const string ItalianIconPath = "it.png";
		const string GermanIconPath = "de.png";
		const string FrenchIconPath = "fr.png";
		const string EnglishIconPath = "en.png";
		const string SpanishIconPath = "es.png";
		const string RussianIconPath = "ru.png";
		const string ArabicIconPath = "ar.png";
		const string ChineseIconPath = "ci.png";


		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		/// <summary>
		/// Data version last applied; compared against the listing versions in PrepareForUpdate.
		/// </summary>
		public int VerData { get; set; }

		// traditional keys
		[Indexed(Name = "LanguageId", Order = 1, Unique = true)]
		public int IdLingua { get; set; }
		[Indexed(Name = "LanguageId", Order = 2, Unique = true)]
		public int IdListato { get; set; }

		// local keys
		public int Salvata { get; set; }    // language downloaded after confirmed
		public int Aggiorna { get; set; }   // language updated after confirmed

		public string Immagine { get; set; }
		public string Nome { get; set; }
        public string Traduzione { get; set; }

        public bool MajorUpdate { get; set; }

        public Lingua() { }

		/// <summary>
		/// A language not in the chain leaves Nome and Traduzione null and Immagine empty.
		/// </summary>
		public Lingua(ELingua idLanguage, int idIdListato, int verData)
		{
			IdLingua = (int)idLanguage;
			IdListato = idIdListato;
			Salvata = 0;
			Aggiorna = 0;
			VerData = verData;

			var iconPath = string.Empty;

			if (idLanguage == ELingua.ITALIANO)
			{
				Nome = ItalianTitle;
				Traduzione = ItalianTitle;
				iconPath += MediaService.ResolveOSImagePath(ItalianIconPath);
			}
			else if (idLanguage == ELingua.TEDESCO)
			{
				Nome = GermanTitle;
				Traduzione = GermanTraduction;
				iconPath += MediaService.ResolveOSImagePath(GermanIconPath);
			}
			else if (idLanguage == ELingua.FRANCESE)
			{
				Nome = FrenchTitle;
				Traduzione = FrenchTraduction;
				iconPath += MediaService.ResolveOSImagePath(FrenchIconPath);
			}
			else if (idLanguage == ELingua.INGLESE)
			{
				Nome = EnglishTitle;
				Traduzione = EnglishTraduction;
				iconPath += MediaService.ResolveOSImagePath(EnglishIconPath);
			}
			else if (idLanguage == ELingua.SPAGNOLO)
			{
				Nome = SpanishTitle;
				Traduzione = SpanishTraduction;
				iconPath += MediaService.ResolveOSImagePath(SpanishIconPath);
			}
			else if (idLanguage == ELingua.RUSSO)
			{
				Nome = RussianTitle;
				Traduzione = RussianTraduction;
				iconPath += MediaService.ResolveOSImagePath(RussianIconPath);
			}
			else if (idLanguage == ELingua.ARABO)
			{
				Nome = ArabicTitle;
				Traduzione = ArabicTraduction;
				iconPath += MediaService.ResolveOSImagePath(ArabicIconPath);
			}
			else if (idLanguage == ELingua.CINESE)
			{
				Nome = ChineseTitle;
				Traduzione = ChineseTraduction;
				iconPath += MediaService.ResolveOSImagePath(ChineseIconPath);
			}

			Immagine = iconPath;
		}
		
		// verData management
		public void PrepareForUpdate(Listato listing, SQLiteConnection tran)
		{
			// remove update flag
			Aggiorna = 0;

			// check if list has been updated
			if (listing.LastVerData > 0)    // check base version
			{
				// if base version is larger than local version, we have to download all languages
				if (VerData < listing.LastVerData)
				{
					// Base version above the local one forces a full reload, flagged by
					// MajorUpdate; MajorUpdate is never cleared here.
					Aggiorna = 1;
					MajorUpdate = true;
				}
				// since base version is compreated, we can check if single language has been updated
				else if (VerData < listing.VerData)
				{
					// Local data is past the base but behind the current version, so only this
					// language needs refreshing.
					Aggiorna = 1;
				}
			}
			// only single language has been updated
			else if (VerData < listing.VerData)
			{
				Aggiorna = 1;
			}

			// save new version data
			VerData = listing.VerData;
		}
	}
}
