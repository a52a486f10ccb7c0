/*
 * Describes one sheet group of a course, stored in SQLite under the unique composite GroupId index
 * of Idb, Idc, Idg and Listato, plus runtime-only fields marked Ignore. Build copies the course
 * keys onto the group. UpdateSheetItem and UpdateCustomSheet merge Scheda progress into the Schede
 * array, and UpdateCustomSheet also appends unknown sheets and raises the notification badge.
 * MakeMessage turns Schede into a completion percentage and a summary Message, and
 * CalculateSheetsCount adds this group's done and total counts onto a caller's running totals. A
 * static list defines nine custom sheet groups, ids 0 through 8, each pairing a sheet type with an
 * exam mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using PriviMex.Model.Managers;
using PriviMex.Services;
using PriviMex.Util;

namespace PriviMex.Model.Entities
{
	public class Gruppo
	{
		public const string NamePropertyName = "Name";
		public const string IconPathPropertyName = "IconPath";
		public const string MessagePropertyName = "Message";
		public const string HasNotificationPropertyName = "HasNotification";
		
		/// <summary>
		/// Appended after the rounded percentage, giving text such as "4 schede, 25% completato".
		/// </summary>
		const string PercentCompletedMessageText = "% completato";
		const string NoSheetsMessageText = "Non ci sono schede in questa sezione.";

		// index groups by pair
		[Indexed(Name = "GroupId", Order = 1, Unique = true)]
		public int Idb { get; set; }
        [Indexed(Name = "GroupId", Order = 2, Unique = true)]
        public int Idc { get; set; }
        [Indexed(Name = "GroupId", Order = 3, Unique = true)]
        public int Idg { get; set; }

        // json value
        [JsonProperty("name")]
        public string Name { get; set; }

        // avoid gruppo will be confuse between 2 listings
        [Indexed(Name = "GroupId", Order = 4, Unique = true)]
        public int Listato { get; set; }

        // json value
        [JsonProperty("icona")]
        public int Icona { get; set; }

        // local value
        [Ignore]
        public string IconPath { get; set; }

        // json value
        [JsonProperty("lezione")]
        public int Lezione { get; set; }

        // local value
        [Ignore]
        public SheetItem[] Schede { get; set; }

        // local value
        [Ignore]
		public bool Changed { get; set; }

		// local value
		[Ignore]
		public string Message { get; set; }

		// local value
		[Ignore]
		public bool HasNotification { get; set; }

		// local value
		[Ignore]
		public int NotificationCount { get; set; }

		// local value
		[Ignore]
		public double PercentageCompletion { get; set; }

		// local value
		[Ignore]
		public bool Enabled { get; set; }

	    /// <summary>
	    /// GroupId values run from 0 to 8 in list order. Several entries share a
	    /// TipoSchedaPersonalizzata and differ only in TipoSchedaPersonalizzataEsame; for example
	    /// ids 1, 2 and 3 are all SCHEDA_ESAME. Icon paths are resolved through MediaService when
	    /// the static field is initialized.
	    /// </summary>
	    public static List<CustomSheetGroup> CustomSheetGroups = new List<CustomSheetGroup>
	    {
		    new CustomSheetGroup
		    {
			    GroupId = 0,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_ARGOMENTO,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.NON_PREVISTO,
			    Name = "Quiz per argomento",
                Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },
		    
		    new CustomSheetGroup
		    {
			    GroupId = 1,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_ESAME,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.NON_PREVISTO,
			    Name = "Quiz fac-simili facilitati",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },

		    new CustomSheetGroup
		    {
			    GroupId = 2,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_ESAME,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.ESAME_NORMALE,
			    Name = "Quiz fac-simili normali",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },

		    new CustomSheetGroup
		    {
			    GroupId = 3,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_ESAME,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.ESAME_A_TEMPO,
			    Name = "Quiz fac-simili a tempo",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },
		    
		    new CustomSheetGroup
		    {
			    GroupId = 4,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_ESTRATTI,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.NON_PREVISTO,
			    Name = "Quiz selezionati",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },
		    
		    new CustomSheetGroup
		    {
			    GroupId = 5,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_ESTRATTI,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.ESAME_NORMALE,
			    Name = "Quiz difficili",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },
		    
		    new CustomSheetGroup
		    {
			    GroupId = 6,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_RIPASSO,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.ESAME_NORMALE,
			    Name = "Visione degli errori",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },
		    
		    new CustomSheetGroup
		    {
			    GroupId = 7,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_RIPASSO,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.NON_PREVISTO,
			    Name = "Esercitazione sugli errori",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    },
		    
		    new CustomSheetGroup
		    {
			    GroupId = 8,
			    TipoSchedaPersonalizzata = ETipoSchedaPersonalizzata.SCHEDA_NUOVI,
			    TipoSchedaPersonalizzataEsame = ETipoSchedaPersonalizzataEsame.NON_PREVISTO,
			    Name = "Quiz nuovi",
			    Icon = MediaService.ResolveOSImagePath("ic_school_quiz.png"),
		    }
	    };

		/// <summary>
		/// Takes Idb, Idc and Listato from the course and Idg from id, which fills every column of
		/// the unique GroupId index.
		/// </summary>
		public void Build(Corso corso, int id)
		{
			Idb = corso.Idb;
			Idc = corso.Idc;
			Idg = id;

			Listato = corso.Listato;
		}

		/// <summary>
		/// Every branch enumerates Schede, so it must be non-null. hasSheetRepetition chooses
		/// between counting each sheet once by Fatta and counting up to four repetitions per sheet
		/// by Count.
		/// </summary>
		public void MakeMessage(bool hasSheetRepetition)
		{
			// count of sheet done and sheet still to do
			float sheetToDoCount = 0;
			float sheetDoneCount = 0;

			// caso solo per gruppo statistiche
			if (Idb == -1)
			{
				// Sheets whose Fatta is neither 0 nor 1 are counted in neither total.
				sheetToDoCount = Schede.Where(sheet => sheet.Fatta == 0).Count();
				sheetDoneCount = Schede.Where(sheet => sheet.Fatta == 1).Count();
				Message = sheetToDoCount + " schede da fare, " + sheetDoneCount + " schede fatte";
				return;
			}
            // legacy device if hasSheetRepetition is false
            else if (!hasSheetRepetition)
			{
				sheetToDoCount = Schede.Where(sheet => sheet.Fatta == 0).Count();
				sheetDoneCount = Schede.Where(sheet => sheet.Fatta == 1).Count();
			}
            // new device if hasSheetRepetition is true
			else
			{
				// count the repetition of quiz
				foreach (SheetItem sheet in Schede)
				{
					if (sheet.Count < 4)
						sheetToDoCount += 4 - sheet.Count;

					sheetDoneCount += sheet.Count;
				}
			}
			
			// Guards the division below, for example when Schede is empty.
			if (sheetToDoCount + sheetDoneCount > 0)
			{
				// make message, count in percentage the completed job
				float totalSheetsCount = sheetToDoCount + sheetDoneCount;
				// Worked example with repetition: two sheets with Count 1 and 4 give 3 to do and 5
				// done, so 5/8 = 0.625. Math.Round rounds the midpoint 62.5 to even, so
				// PercentageCompletion is 62.
				float completionRate = sheetDoneCount / totalSheetsCount;
				PercentageCompletion = Math.Round(completionRate * 100);

				// In repetition mode the leading number totals repetitions rather than sheets, so
				// the example above reads "8 schede, 62% completato".
				Message = (sheetToDoCount + sheetDoneCount) + " schede, " + PercentageCompletion + PercentCompletedMessageText;
			}
			else
			{
				PercentageCompletion = 0;
				Message = NoSheetsMessageText;
			}
		}

        /// <summary>
        /// Expects Schede to already hold an item with scheda.Id. Unlike UpdateCustomSheet, this
        /// method never adds one.
        /// </summary>
        public void UpdateSheetItem(Scheda scheda)
        {
            var item = Schede.Where(sheetItem => sheetItem.Id == scheda.Id).FirstOrDefault();

			item.Idoneo = scheda.Idoneo;
			item.Fatta = scheda.Fatta;
            item.Count = scheda.Count;
            item.Errori = scheda.Errori;
            item.Saltate = scheda.Saltate;
        }

        /// <summary>
        /// A known Id gets its progress fields refreshed. An unknown Id is appended as a new
        /// SheetItem, and that append raises the badge.
        /// </summary>
        public void UpdateCustomSheet(Scheda scheda)
        {
            SheetItem item;
            var isNew = false;

            // if no sheets is already present, make a sheet-array with 1 item
            if (Schede == null)
            {
                // The single slot is filled in the isNew branch below, so the very first sheet
                // also sets HasNotification.
                Schede = new SheetItem[1];
                isNew = true;
            }
            else
            {
                // get the first element for the input Scheda
                item = Schede.Where(sheetItem => sheetItem.Id == scheda.Id).FirstOrDefault();
                
                if (item == null)
                {
                    isNew = true;
                    var sheets = Schede;
                    // Array.Resize copies into a new array whose empty last slot the isNew branch
                    // fills. The result is assigned back because a property cannot be passed by
                    // ref.
                    Array.Resize<SheetItem>(ref sheets, sheets.Length + 1);
                    Schede = sheets;
                }
                else
                {
                    item.Idoneo = scheda.Idoneo;
                    item.Fatta = scheda.Fatta;
                    item.Count = scheda.Count;
                    item.Errori = scheda.Errori;
                    item.Saltate = scheda.Saltate;
                }
            }

            // if isNew is true, make a new SheetItem, load info in it and if new sheet arrive, set notification
            if (isNew)
            {
                item = new SheetItem
                {
					Abilitata = scheda.Abilitata,
                    Count = scheda.Count,
					Fatta = scheda.Fatta,
					Id = scheda.Id,
					Idb = scheda.Idb,
                    Idc = scheda.Idc,
                    Idg = scheda.Idg,
                    Idoneo = scheda.Idoneo,
					NomeGruppo = scheda.NomeGruppo,
                    NumGruppo = scheda.NumGruppo.ToString(),
                    Errori = scheda.Errori,
                    Saltate = scheda.Saltate
                };

				// A new item always lands in the last slot, whether the array was just created or
				// just resized.
				Schede[Schede.Length - 1] = item;

				// if other sheets was already loaded in the group, show notification by badge
				HasNotification = true;
				// The count accumulates across calls and is not reset anywhere in this class.
				NotificationCount++;
			}
        }

	    /// <summary>
	    /// Adds to the caller's totals instead of resetting them, so calls over several groups
	    /// accumulate. For example, starting at 2 done of 5, a group with 1 done of 3 sheets leaves
	    /// 3 of 8.
	    /// </summary>
	    public void CalculateSheetsCount(ref float sheetDone, ref float totalSheet)
	    {
		    // A group with null or empty Schede contributes nothing.
		    if (!ContainsSheets()) return;
		        
		    foreach (var sheet in Schede)
		    {
			    if (sheet.IsDone())
			    {
				    sheetDone += 1;
			    }
                
			    totalSheet += 1;
		    }
	    }
	    
	    public bool ContainsSheets()
	    {
		    return GetSheetsCount() > 0;
	    }

	    public int GetSheetsCount()
	    {
		    // A null Schede counts as zero sheets.
		    if (Schede == null) return 0;
			
		    return Schede.Length;
        }
	}
}
