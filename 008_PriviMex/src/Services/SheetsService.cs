/*
 * Keeps the local SQLite store of sheets (Scheda rows) and their books, courses, groups, macro
 * quiz modes and quizzes in step with the remote mobile manager service, and prepares Sheet
 * objects for display. Downloads arrive as UpdSchede2 JSON and are written by PutSchedeInDatabase
 * inside a single transaction, while SyncSheets applies a Base64 sheets mask that marks existing
 * sheets done or enabled. CheckForUpdate builds the SheetUpdateInfo that UpdateSheets then
 * consumes. All repositories are built on the one SDatabase passed to the constructor, so every
 * transaction here shares that connection. Custom sheets, stored under code 0, also update
 * App.BookInfo and raise a home notification.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriviMex.Exceptions;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Repository;
using PriviMex.Services.MobileMgr;
using PriviMex.Services.Interface;
using SQLite;

namespace PriviMex.Services
{
    /// <summary>
    /// Holds no state of its own beyond the repositories and service set in the constructor, so one
    /// instance can serve any candidate passed to its methods.
    /// </summary>
    public class SheetsService
    {
        /// <summary>
        /// User-facing messages carried by the exceptions thrown when a remote call reports a
        /// non-zero error.
        /// </summary>
        private const string LoadSheetDoneFromServerErrorText = "Errore nel caricamento della scheda";
        private const string UpdateSheetErrorText = "Non è stato possibile scaricare le schede.";

        private SchedaRepository _schedaRepository;
        private MacroModoQuizRepository _macroModoQuizRepository;
        private BookRepository _bookRepository;
        private CorsoRepository _corsoRepository;
        private GruppoRepository _gruppoRepository;
        private QuizRepository _quizRepository;
        private CodiceRepository _codiceRepository;
        private PriviMex.Data.SDatabase _db;
        private IMobileMgrService _mobileMgrService;

        /// <summary>
        /// Each repository gets the same database, so writes done through a shared transaction
        /// connection in one method land together or not at all.
        /// </summary>
        public SheetsService(PriviMex.Data.SDatabase db, IMobileMgrService mobileMgrService)
        {
            _db = db;
            _schedaRepository = new SchedaRepository(db);
            _macroModoQuizRepository = new MacroModoQuizRepository(db);
            _bookRepository = new BookRepository(db);
            _corsoRepository = new CorsoRepository(db);
            _gruppoRepository = new GruppoRepository(db);
            _quizRepository = new QuizRepository(db);
            _codiceRepository = new CodiceRepository(db);
            _mobileMgrService = mobileMgrService;
        }

        /// <summary>
        /// A null or empty mask on the active code skips syncing entirely; a string that is not
        /// valid Base64 makes Convert.FromBase64String throw, and that escapes to the caller.
        /// </summary>
        public async Task SyncSheets(ICandidate candidate)
        {
            string sheetsMaskBase64String = candidate.CodiceAttivo.SchedeMask;
            if (!String.IsNullOrEmpty(sheetsMaskBase64String))
            {
                byte[] sheetsMask = Convert.FromBase64String(sheetsMaskBase64String);
                await PerformSyncSheets(sheetsMask, candidate);
            }
        }

        /// <summary>
        /// Reads the sheets for the active code and rewrites their done and enabled flags from the
        /// mask, keyed by each sheet's IdsLw; a null list from the repository means nothing to
        /// sync.
        /// </summary>
        private async Task PerformSyncSheets(byte[] sheetsMask, ICandidate candidate)
        {
            SSheetsMask sheetsMaskHandler = new SSheetsMask(sheetsMask, candidate.CodiceAttivo.Ripete);
            List<Scheda> sheets = await _schedaRepository.GetListFromCodeAsync(candidate.CodiceAttivo.IdCodice);
            if (sheets == null)
            {
                return;
            }

            // Any exception inside the transaction is caught and dropped, so the transaction rolls
            // back and the caller sees success with the sheets left as they were.
            try
            {
                await _db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
                {
                    foreach (var scheda in sheets)
                    {
                        // A sheet is only marked done when the mask says done and it is not done
                        // locally, so sheets completed on the device keep their own Errori, Count
                        // and Idoneo values.
                        bool isSchedaDone = scheda.Fatta > 0;

                        if (sheetsMaskHandler.GetDone(scheda.IdsLw) && !isSchedaDone)
                        {
                            scheda.Errori = -1;
                            scheda.Fatta = 1;
                            scheda.Count = sheetsMaskHandler.GetCount(scheda.IdsLw);
                            scheda.Salvata = 1;
                            scheda.Idoneo = sheetsMaskHandler.GetSuitable(scheda.IdsLw) ? 1 : 0;
                        }

                        // These two checks make the enabled flag follow the mask: a positive flag
                        // drops to 0 when the mask disables it, and 0 rises to 1 when the mask
                        // enables it; a negative flag matches neither branch and stays as it is.
                        if (scheda.Abilitata > 0)
                        {
                            if (!sheetsMaskHandler.GetEnabled(scheda.IdsLw))
                            {
                                scheda.Abilitata = 0;
                            }
                        }
                        if (scheda.Abilitata == 0)
                        {
                            if (sheetsMaskHandler.GetEnabled(scheda.IdsLw))
                            {
                                scheda.Abilitata = 1;
                            }
                        }

                        // Every sheet is written back, changed or not, all on the transaction
                        // connection.
                        _schedaRepository.Update(scheda, tran);
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public async Task<long> GetSheetsCountByCodeAndBook(ICandidate candidate, int bookId)
        {
            // A bookId of -1 counts with code 0, which is the code PutSchedeInDatabase gives
            // custom sheets (Idb below 0).
            int idCodice = bookId == -1 ? 0 : candidate.CodiceAttivo.IdCodice;
            int idAlunno = candidate.GetId();
            int listingId = candidate.CodiceAttivo.Listato.Id;
            long count = await _schedaRepository.GetCountFromCodeAndBookAsync(idCodice, bookId, idAlunno, listingId);
            return count;
        }

        /// <summary>
        /// Downloads the sheets for updateInfo.CodeId and stores them; a CodeId of 0 makes this
        /// behave like UpdateCustomSheets.
        /// </summary>
        public async Task UpdateSheets(ICandidate candidate, SheetUpdateInfo updateInfo, string appVersion)
        {
            // UpdSchede2 is called synchronously, so the remote request blocks the caller before
            // any await is reached.
            var message = _mobileMgrService.UpdSchede2(candidate.GetId(), updateInfo.CodeId, candidate.CodiceAttivo.IdLinguaAttiva, appVersion);
            if (message.Error != 0)
            {
                throw new Exception(UpdateSheetErrorText);
            }
            await PutSchedeInDatabase(candidate.GetId(), message.Json, updateInfo.CodeId, candidate.CodiceAttivo.Listato.Id);
        }

        /// <summary>
        /// Demo candidates are checked only against demo sheets; every other candidate type takes
        /// the full path.
        /// </summary>
        public async Task<SheetUpdateInfo> CheckForUpdate(ICandidate candidate)
        {
            if (candidate is DemoCandidate)
            {
                return await CheckForUpdateDemoCandidate(candidate);
            }
            else
            {
                return await CheckForUpdateFullCandidate(candidate);
            }
        }

        /// <summary>
        /// Asks for an update only when no demo sheet is stored for the active code; CodeId always
        /// stays the active code.
        /// </summary>
        private async Task<SheetUpdateInfo> CheckForUpdateDemoCandidate(ICandidate candidate)
        {
            bool shouldUpdate = false;
            if (await SheetsNeedUpdate(candidate.CodiceAttivo.IdCodice, true))
            {
                shouldUpdate = true;
            }
            return new SheetUpdateInfo
            {
                CodeId = candidate.CodiceAttivo.IdCodice,
                ShouldUpdate = shouldUpdate,
            };
        }
        
        /// <summary>
        /// Always returns ShouldUpdate true, and what varies is which code to fetch. Example:
        /// active code 12 with no sheets stored gives CodeId 12; code 12 with sheets already stored
        /// gives CodeId 0, so only custom sheets are fetched; a code of 0 or below is passed
        /// through unchanged.
        /// </summary>
        private async Task<SheetUpdateInfo> CheckForUpdateFullCandidate(ICandidate candidate)
        {
            bool shouldUpdate = false;
            int codeId = candidate.CodiceAttivo.IdCodice;
            
            if (codeId > 0)
            {
                if (await SheetsNeedUpdate(codeId, false))
                {
                    shouldUpdate = true;
                }
                if (!shouldUpdate)
                {
                    codeId = 0;
                    shouldUpdate = true;
                }
            }
            else
            {
                shouldUpdate = true;
            }

            return new SheetUpdateInfo
            {
                CodeId = codeId,
                ShouldUpdate = shouldUpdate,
            };
        }

        /// <summary>
        /// Same flow as UpdateSheets with the code fixed at 0, so every sheet stored here counts as
        /// custom and can update App.BookInfo.
        /// </summary>
        public async Task UpdateCustomSheets(ICandidate candidate, string appVersion)
        {
            var message = new JsonMessageResult();
            message = _mobileMgrService.UpdSchede2(candidate.GetId(), 0, candidate.CodiceAttivo.IdLinguaAttiva, appVersion);
            if (message.Error != 0)
            {
                throw new Exception(UpdateSheetErrorText);
            }
            await PutSchedeInDatabase(candidate.GetId(), message.Json, 0, candidate.CodiceAttivo.Listato.Id);
        }

        /// <summary>
        /// Parses the JSON once, then writes books, macro quiz modes and sheets in one transaction;
        /// if any insert throws, none of them are kept.
        /// </summary>
        private async Task PutSchedeInDatabase(int candidateId, string json, int activeCodeId, int listingId)
        {
            UpdSchede2 updSchede2 = UpdSchede2.ToObject(json);
            await _db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
            {
                // Books may be absent from the payload, but MacroModoQuiz and Schede are iterated
                // with no null check.
                if (updSchede2.Libri != null)
                {
                    PutBooksInDatabase(updSchede2.Libri, listingId, tran);
                }
                PutMacroModoQuizInDatabase(updSchede2.MacroModoQuiz, tran);
                PutSchedeInDatabase(updSchede2.Schede, candidateId, activeCodeId, tran);
            });
            updSchede2 = null;
        }

        /// <summary>
        /// Each book is stamped with the caller's listing id, which ResetSchede later uses to
        /// delete it.
        /// </summary>
        private void PutBooksInDatabase(Book[] books, int listingId, SQLiteConnection tran)
        {
            foreach (Book book in books)
            {
                book.Listato = listingId;
                _bookRepository.Insert(book, tran);

                // Courses are numbered 0, 1, 2 within each book, and groups restart at 0 within
                // each course, so a book with two courses of three groups builds courses 0 and 1
                // and groups 0 to 2 under each.
                int corsoIndice = 0;
                foreach (Corso corso in book.Corsi)
                {
                    corso.Build(book, corsoIndice++);
                    _corsoRepository.Insert(corso, tran);

                    int gruppoIndice = 0;
                    foreach (Gruppo gruppo in corso.Gruppi)
                    {
                        gruppo.Build( corso, gruppoIndice++ );
                        _gruppoRepository.Insert(gruppo, tran);
                    }
                }
            }
            books = null;
        }

        private void PutMacroModoQuizInDatabase(MacroModoQuiz[] modiQuiz, SQLiteConnection tran)
        {
            foreach (MacroModoQuiz macroModo in modiQuiz)
            {
                _macroModoQuizRepository.Insert(macroModo, tran);
            }

            modiQuiz = null;
        }

        /// <summary>
        /// Normalises each downloaded sheet for local use and saves it; only when activeCodeId is 0
        /// does it also count new custom sheets and update App.BookInfo.
        /// </summary>
        private void PutSchedeInDatabase(Scheda[] sheets, int candidateId, int activeCodeId, SQLiteConnection tran)
        {
            int newCustomSheetCount = 0;
            foreach (Scheda scheda in sheets)
            {
                // The ternary reads as "revision that is also a view counts as done, otherwise
                // done only if Fatta is positive"; any positive Fatta becomes 1.
                int isFatta = scheda.IsRipasso() && scheda.IsVisione() ? 1 : scheda.Fatta > 0 ? 1 : 0;
                
                scheda.IdCandidato = candidateId;
                // Sheets with a negative Idb are stored under code 0, whatever code was requested.
                scheda.IdCodice = (scheda.Idb < 0) ? 0 : activeCodeId;
                scheda.Fatta = isFatta;
                scheda.Lingua = 0;
                scheda.Abilitata = 1;
                scheda.Salvata = 0;
                scheda.Count = 0;

                bool saved = SaveSchedaInDatabase(scheda, tran);

                if (activeCodeId == 0)
                {
                    if (saved)
                    {
                        newCustomSheetCount++;
                    }

                    // A sheet in the currently shown listing refreshes the in-memory info even
                    // when it only updated an existing row; one from another listing is preloaded
                    // only if it was newly inserted.
                    if (scheda.Listato == App.BookInfo.ListingId)
                    {
                        App.BookInfo.UpdateSheet(scheda);
                    }
                    else if (saved)
                    {
                        App.BookInfo.PreloadCustomSheet(scheda);
                    }
                }
            }

            // One notification covers the whole batch, and only when at least one row was inserted
            // rather than updated.
            if (newCustomSheetCount > 0)
            {
                DispatchNewCustomSheetEvent(newCustomSheetCount);
            }
        }

        /// <summary>
        /// Returns true when a new row was inserted together with its quizzes, and false when an
        /// existing custom sheet was updated in place.
        /// </summary>
        public bool SaveSchedaInDatabase(Scheda scheda, SQLiteConnection tran)
        {
            bool insert = true;

            //if its a custom scheda, we mark it as "idoneo"
            if ( scheda.IdCandidato > 0 && scheda.Idb < 0 )
            {
                // Only a sheet with a positive IdCandidato and a negative Idb can match an
                // existing row; every other sheet is always inserted.
                Scheda schedaInDb = _schedaRepository.Get(scheda, tran);
                int validiFatti = scheda.TotQuiz - scheda.Errori - scheda.Saltate;

                // Example: TotQuiz 40, Errori 3, Saltate 2 gives 35 valid answers; with a minimum
                // of 36 the sheet gets Idoneo 0, and with 35 or fewer required it gets 1.
                scheda.Idoneo = validiFatti >= GetMinimumAnswersNumberToPass(scheda, tran) ? 1 : 0;

                if (schedaInDb != null)
                {
                    insert = false;
                    // The existing row's Id is reused so the Update overwrites that row; its
                    // quizzes are left untouched.
                    scheda.Id = schedaInDb.Id;

                    _schedaRepository.Update(scheda, tran);
                }
            }

            if (insert)
            {
                // The generated row id is copied back to the sheet so every quiz inserted next
                // points at it through SheetId.
                long id = _schedaRepository.Insert(scheda, tran);
                scheda.Id = (int) id;

                foreach (Quiz q in scheda.Quiz)
                {
                    q.SheetId = scheda.Id;
                    _quizRepository.Insert(q, tran);
                }
            }

            return insert;
        }

        /// <summary>
        /// Reads the pass threshold from the sheet's macro quiz mode, falling back to 36 when no
        /// such mode is stored.
        /// </summary>
        private int GetMinimumAnswersNumberToPass(Scheda scheda, SQLiteConnection tran)
        {
            MacroModoQuiz macroModoQuiz = _macroModoQuizRepository.Get(scheda.IdMacroModoQuiz, tran);
            return macroModoQuiz?.MinimumAnswers ?? 36;
        }

        /// <summary>
        /// Enables the quiz item on the home screen, then either just sets the counter (when the
        /// listing id is -1) or sends a notification carrying the count.
        /// </summary>
        private void DispatchNewCustomSheetEvent(int newCustomSheetCount)
        {
            var homeNotifier = new Util.HomeNotification.SHomeNotification(new SettingsService.LocalSettingsService());
            homeNotifier.SetEnabled(Enum.EBookItem.QUIZ, true);

            if (App.BookInfo.ListingId == -1)
            {
                homeNotifier.SetCount(Enum.EBookItem.QUIZ, newCustomSheetCount);
            }
            else
            {
                homeNotifier.Notify(Enum.EBookItem.QUIZ, true, newCustomSheetCount);
            }
        }

        /// <summary>
        /// Sheets need an update exactly when none are stored for the code in the given demo mode.
        /// </summary>
        private async Task<bool> SheetsNeedUpdate(int activeCodeId, bool isDemo)
        {
            long count = await _schedaRepository.GetCountFromCodeAndDemoModeAsync(activeCodeId, isDemo);
            return count == 0;
        }

        /// <summary>
        /// Removes everything stored for the active listing and clears the sheets mask on the
        /// active code, all in one transaction so a failure leaves the listing intact.
        /// </summary>
        public async Task ResetSchede(ICandidate candidate)
        {
            int listingId = candidate.CodiceAttivo.Listato.Id;
            int activeCodeId = candidate.CodiceAttivo.IdCodice;

            await _db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
            {
                _bookRepository.DeleteFromListato(listingId, tran);
                _corsoRepository.DeleteFromListato(listingId, tran);
                _gruppoRepository.DeleteFromListato(listingId, tran);

                // Each sheet's quizzes are deleted before the sheet itself so no quiz is left
                // pointing at a removed SheetId.
                List<Scheda> schedaList = _schedaRepository.GetListFromListingId(listingId, tran);
                foreach (Scheda scheda in schedaList)
                {
                    _quizRepository.DeleteFromIdScheda(scheda.Id, tran);
                    _schedaRepository.Delete(scheda.Id, tran);
                }

                _codiceRepository.SetSchedeMaskToNull(activeCodeId, tran);
            });
        }

        /// <summary>
        /// Saves a finished sheet locally; insert picks insert versus update for the sheet row, and
        /// ripassoDemo skips the sheet row entirely while still updating its quizzes.
        /// </summary>
        public async Task SaveSchedaLocal(Scheda scheda, bool insert, bool ripassoDemo)
        {
            await _db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
            {
                // if ripasso demo we don't need to save the scheda into db. 
                // if for some reason the scheda is already in the db we should update the stats instead of insert it

                int insertedSchedaId = 0;
                if (!ripassoDemo)
                {
                    if (insert)
                    {
                        insertedSchedaId = (int)_schedaRepository.Insert(scheda, tran);
                    }
                    else
                    {
                        _schedaRepository.Update(scheda, tran);
                    }
                }

                // we need the scheda id of the new scheda if the scheda is revision (either errori or generazione)
                if (scheda.Id == 0 && scheda.IsRipasso())
                {
                    // insertedSchedaId is nonzero only after a fresh insert; when updating or in
                    // demo revision the Id stays 0 here.
                    scheda.Id = insertedSchedaId;
                }
                
                // Quizzes of a revision sheet arrive with SheetId 0 and take the sheet's Id, which
                // requires the sheet Id set just above.
                foreach (Quiz q in scheda.Quiz)
                {
                    // this is for revision error.
                    // quiz belong to the revision scheda has the id of the FROM-scheda quiz,
                    // but has its own generation id (rigenerazione) and the sheetid to be saved
                    if (q.SheetId == 0 && scheda.IsRipasso())
                    {
                        q.SheetId = scheda.Id;
                    }
                    
                    // we can't insert (update or nothing) the quiz if the scheda is demo-revision or already in the db
                    if (insert && !ripassoDemo)
                    {
                        // Quizzes are inserted only alongside a freshly inserted sheet; in every
                        // other case existing quiz rows are updated from their stats.
                        _quizRepository.Insert(q, tran);
                    }
                    else
                    {
                        _quizRepository.UpdateFromQEstatQuiz(q, tran);
                    }
                }
            });
        }

        /// <summary>
        /// Sends a sheet to the server and records in Salvata whether that worked; quizzes are
        /// loaded from the database first when the sheet has none attached.
        /// </summary>
        public async Task SaveSchedaRemote(Scheda scheda)
        {
            if (scheda.Quiz == null)
            {
                List<Quiz> quizList = await _quizRepository.GetListFromSchedaIdAsync(scheda.Id);
                scheda.SetQuiz(quizList);
            }

            string json = scheda.ToJson();
            int sheetSaved = 0;
            try
            {
                // A sheet with IdCandidato 0 is never sent and is marked saved at once.
                if (scheda.IdCandidato != 0)
                {
                    // Task.FromResult only wraps the result, so SaveSheet runs synchronously on
                    // the calling thread.
                    MessageResult message = await Task.FromResult(_mobileMgrService.SaveSheet(scheda.IdCandidato, scheda.IdCodice, json));
                    if (message.Error == 0)
                    {
                        sheetSaved = 1;
                    }
                }
                else
                {
                    sheetSaved = 1;
                }
            }
            catch (System.Net.WebException)
            {
                // Only WebException is caught; any other exception still passes through the
                // finally block and is rethrown after the local update.
                sheetSaved = 0;
            }
            finally
            {
                // Runs on every exit, so the local row always records the outcome, 1 for sent and
                // 0 for failed or unreachable.
                scheda.Salvata = sheetSaved;
                await _schedaRepository.UpdateAsync(scheda);
            }
        }

        public async Task LoadSheetDone(Sheet sheet, bool revision)
        {
            Scheda scheda = sheet.GetScheda();

            // Full data is fetched from the server only when the sheet has no Data yet and is not
            // a revision view.
            if (scheda.Data == null && !revision)
            {
                await LoadSheetDoneFromRemote(scheda);
            }
        }

        /// <summary>
        /// Takes the server's copy of a done sheet but keeps the local Id, Count and Fatta, so the
        /// update targets the same row and leaves the local progress as it was.
        /// </summary>
        private async Task LoadSheetDoneFromRemote(Scheda scheda)
        {
            JsonMessageResult message = await Task.FromResult(_mobileMgrService.LoadScheda(scheda.IdCandidato, scheda.IdCodice, scheda.IdsHw, scheda.IdsLw));
            if (message.Error == 0)
            {
                Scheda updSchedaTemp = Scheda.ToObject(message.Json);
                updSchedaTemp.Id = scheda.Id;
                updSchedaTemp.Count = scheda.Count;
                updSchedaTemp.Fatta = scheda.Fatta;

                await UpdateLocal(updSchedaTemp);
            }
            else
            {
                throw new Exception(LoadSheetDoneFromServerErrorText);
            }
        }

        private async Task UpdateLocal(Scheda scheda)
        {
            await _db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
            {
                _schedaRepository.Update(scheda, tran);
                foreach (Quiz q in scheda.Quiz)
                {
                    q.SheetId = scheda.Id;
                    _quizRepository.UpdateFromQEstatQuiz(q, tran);
                }
            });
        }

        /// <summary>
        /// Throws SchedaException rather than returning null, so callers can rely on a non-null
        /// sheet.
        /// </summary>
        public async Task<Scheda> LoadScheda(int id)
        {
            Scheda scheda = await _schedaRepository.GetAsync(id);

            if (scheda == null)
            {
                throw new SchedaException("Scheda non trovata");
            }

            return scheda;
        }

        /// <summary>
        /// A sheet already done is shown as a correction unless the active code allows repetition
        /// and the sheet can be repeated; in that case it opens fresh with no server load.
        /// </summary>
        public async Task<Sheet> InitSheetWithCheckRepeat(Scheda scheda, PriviMex.Data.SDatabase database, ICandidate candidate)
        {
            Sheet sheet = new Sheet(scheda, database);
            bool sheetRepetitionEnabled = candidate.CodiceAttivo.SheetRepetitionEnabled();

            bool repeat = false;
            if (sheetRepetitionEnabled)
            {
                repeat = sheet.CanRepeat();
            }

            bool showCorrection = sheet.IsDone() && !repeat;
            if (showCorrection)
            {
                // A revision that is also a view is passed as revision, so LoadSheetDone skips the
                // remote fetch for it.
                bool revision = sheet.IsRipasso() && sheet.IsVisione();
                await LoadSheetDone(sheet, revision );
            }
            await sheet.Init(candidate.CodiceAttivo, showCorrection, false, false);

            return sheet;
        }

        /// <summary>
        /// The demo flag reaches Sheet.Init only when revision is true; otherwise both revision and
        /// demo are false.
        /// </summary>
        public async Task<Sheet> InitSheet(Scheda scheda, PriviMex.Data.SDatabase database, ICandidate candidate, bool revision = false)
        {
            Sheet sheet = new Sheet(scheda, database);

            if (revision)
            {
                await sheet.Init(candidate.CodiceAttivo, false, revision, candidate is DemoCandidate);
            }
            else
            {
                await sheet.Init(candidate.CodiceAttivo, false, false, false);
            }

            return sheet;
        }

        /// <summary>
        /// Asks the server for a revision sheet built from the candidate's errors in the given
        /// groups; the local quiz buffer is sent along and, for demo candidates, used to map the
        /// returned quizzes to local rows.
        /// </summary>
        public async Task<Scheda> GetRipassoErrori(ICandidate candidate, Gruppo[] groups, int courseId)
        {
            QuizBuffer quizBuffer = await GetQuizBuffer(candidate, groups);

            int[] lessons = MakeLessonsArray(groups);

            JsonMessageResult message = await _mobileMgrService.GetRipassoErrori(candidate.GetId(), candidate.CodiceAttivo.IdCodice, lessons, courseId, quizBuffer.ToJson());

            if (message.Error != 0)
            {
                throw new RevisionException(message.ErrorText);
            }

            UpdSchede2 schede2 = UpdSchede2.ToObject(message.Json);
            if (schede2 == null)
            {
                throw new RevisionException("Non è stato possibile generare una scheda di ripasso errori");
            }

            // Only the first sheet in the reply is used; IdCodice and Fatta are kept as the server
            // sent them.
            Scheda scheda = schede2.Schede[0];
            scheda.IdCandidato = candidate.GetId();
            scheda.Lingua = candidate.CodiceAttivo.IdLinguaAttiva;
            scheda.Abilitata = 1;

            if (candidate is DemoCandidate)
            {
                List<Quiz> quizList = new List<Quiz>(); 
                foreach (Quiz quiz in scheda.Quiz)
                {
                    // Quizzes are matched by answer and question index; any that are not in the
                    // buffer are dropped, so the demo sheet can end up shorter than the server's.
                    QuizMin quizMinFromBuffer = quizBuffer.Get(quiz.AnswerIndex, quiz.QuestionIndex);
                    if (quizMinFromBuffer != null)
                    {
                        Quiz resQuiz = await _quizRepository.GetAsync(quizMinFromBuffer.Id);
                        quizList.Add(resQuiz);
                    }
                }
                scheda.SetQuiz(quizList);
            }

            return scheda;
        }

        /// <summary>
        /// Full-access candidates get an empty buffer; everyone else needs at least one stored
        /// error quiz, or RevisionException is thrown before any server call.
        /// </summary>
        private async Task<QuizBuffer> GetQuizBuffer(ICandidate candidate, Gruppo[] groups)
        {
            if (candidate is FullAccessCandidate)
            {
                return new QuizBuffer();
            }

            List<QuizMin> quizMinList = await _quizRepository.GetRipassoErroriDemoAsync(candidate.GetId(), candidate.CodiceAttivo.IdCodice, groups);
            if (quizMinList == null || quizMinList.Count == 0)
            {
                throw new RevisionException("Non ci sono quiz da ripassare.");
            }

            return new QuizBuffer(quizMinList);
        }

        /// <summary>
        /// Copies each group's Lezione in the same order as the groups array, giving one entry per
        /// group.
        /// </summary>
        private int[] MakeLessonsArray(Gruppo[] groups)
        {
            int[] lessons = new int[groups.Length];
            int index = 0;
            foreach (Gruppo gruppo in groups)
            {
                lessons[index++] = gruppo.Lezione;
            }
            return lessons;
        }

        /// <summary>
        /// Both a non-zero error and JSON that yields no object raise the same ManualException, so
        /// callers cannot tell the two apart.
        /// </summary>
        public async Task<Manual> GetManual(int idlw, int idhw, int idqe, int kid, int quizId, ELingua languageId)
        {
            JsonMessageResult response = await Task.FromResult(_mobileMgrService.GetManual(idlw, idhw, idqe, kid, quizId, (int)languageId));
            if (response.Error != 0)
            {
                throw new ManualException("Il manuale non è disponibile.");
            }

            Manual manual = Manual.ToObject(response.Json);
            if (manual == null)
            {
                throw new ManualException("Il manuale non è disponibile.");
            }
            
            return manual;
        }

        /// <summary>
        /// Blocks on the remote call and throws a plain Exception on any non-zero error code.
        /// </summary>
        public ErroreQuiz GetErrTra(ETipoErroreScheda eTipoErrore, int index, int errorId, int kid, int languageId)
        {
            ErrorQuizMessageResult response = _mobileMgrService.GetErrTra(errorId, kid, (int)eTipoErrore, languageId);
            if (response.Error != 0)
            {
                throw new Exception();
            }

            return response.ErroreQuiz;
        }

        public async Task<string> GetAudio(int kid, Domanda question, int languageId)
        {
            ByteArrayMessageResult response = await Task.FromResult(_mobileMgrService.GetAudio(kid, question.GetQuizId(), question.GetAudioType(), languageId));
            // A reply with no bytes is treated like an error, so the Base64 string returned is
            // built from actual audio data.
            if (response.Error != 0 || response.ByteArray == null)
            {
                throw new Exception();
            }

            return response.ConvertToBase64String();
        }
    }

    /// <summary>
    /// Produced by CheckForUpdate and passed to UpdateSheets; CodeId 0 selects custom sheets.
    /// </summary>
    public class SheetUpdateInfo
    {
        public int CodeId { get; set; }
        public bool ShouldUpdate { get; set; }
    }
}
