/*
 * Downloads listing content from the mobile manager service and stores it in SQLite through one
 * repository per table, all built on the same SDatabase. UpdateListato picks the languages to
 * refresh and fetches one JSON payload per language. PutListatoInDatabase then clears that
 * language's old rows and inserts lessons, topics, questions, answers and error records inside a
 * transaction, passing the shared SQLiteConnection to every repository call. GetInfoListati
 * separately stores listing metadata and the language rows that later drive the Salvata, Aggiorna
 * and MajorUpdate checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Data;
using PriviMex.Exceptions;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Repository;
using PriviMex.Services.Interface;
using PriviMex.Services.MobileMgr;
using SQLite;

namespace PriviMex.Services
{
    public class ListatoService
    {
        private LinguaRepository _linguaRepository;
        private ListatoRepository _listatoRepository;
        private ArgomentoRepository _argomentoRepository;
        private DomandaRepository _domandaRepository;
        private DomandaConErroreRepository _domandaconErroreRepository;
        private LezioneRepository _lezioneRepository;
        private RispostaRepository _rispostaRepository;
        private RispostaConErroreRepository _rispostaConErroreRepository;
        private SDatabase _db;

        private IMobileMgrService _mobileMgrService;

        /// <summary>
        /// Every repository receives the same db, so the transactional writes below can hand them
        /// one SQLiteConnection and commit together.
        /// </summary>
        public ListatoService(SDatabase db, IMobileMgrService mobileMgrService)
        {
            _db = db;
            _linguaRepository = new LinguaRepository(db);
            _listatoRepository = new ListatoRepository(db);
            _argomentoRepository = new ArgomentoRepository(db);
            _domandaRepository = new DomandaRepository(db);
            _domandaconErroreRepository = new DomandaConErroreRepository(db);
            _lezioneRepository = new LezioneRepository(db);
            _rispostaRepository = new RispostaRepository(db);
            _rispostaConErroreRepository = new RispostaConErroreRepository(db);
            _mobileMgrService = mobileMgrService;
        }

        /// <summary>
        /// Chooses the languages to download. Example: active language 3 with no saved row gives
        /// [3], and [3, 0] if language 0 is not saved either. If language 3 is already saved, the
        /// list is every language with Salvata, Aggiorna and MajorUpdate matching isMajor. An empty
        /// list returns before any network call.
        /// </summary>
        public async Task UpdateListato(ICandidate candidate, bool isMajor)
        {
            JsonMessageResult jsonMessageResult = new JsonMessageResult();
            List<int> languagesNeedingUpdate = new List<int>();

            int listingToUpdate = candidate.CodiceAttivo.Listato.Id;

            int activeLanguage = candidate.CodiceAttivo.IdLinguaAttiva;
            if (!await IsLinguaSavedInDatabase(listingToUpdate, activeLanguage))
            {
                languagesNeedingUpdate.Add(activeLanguage);
                // Language 0 is added when it is also missing, but not when the active language is
                // already 0, which would add it twice.
                if (activeLanguage != 0 && !(await IsLinguaSavedInDatabase(listingToUpdate, 0)))
                    languagesNeedingUpdate.Add(0);
            }
            else
                languagesNeedingUpdate = await GetLanguagesNeedingUpdate(listingToUpdate, isMajor);

            if (languagesNeedingUpdate.Count == 0)
                return;

            // jsonDatas is filled in the same order as languagesNeedingUpdate, and
            // PutListatoInDatabase pairs them by position.
            int jsonIndex = 0;
            var jsonDatas = new string[languagesNeedingUpdate.Count];
            foreach (var lingua in languagesNeedingUpdate)
            {
                jsonMessageResult = _mobileMgrService.UpdData2(candidate.GetId(), candidate.CodiceAttivo.IdCodice, lingua);
                // All payloads are fetched before any write, so a failed call throws before the
                // database is touched.
                if (jsonMessageResult.Error != 0) throw new ConnectivityException();
                jsonDatas[jsonIndex] = jsonMessageResult.Json;
                jsonIndex++;
            }

            await PutListatoInDatabase(jsonDatas, listingToUpdate, languagesNeedingUpdate);
        }

        public async Task GetInfoListati()
        {

            var jsonMessageResult = await _mobileMgrService.GetInfoListati();

            // Any non-zero Error becomes a ConnectivityException, and nothing is saved.
            if (jsonMessageResult.Error != 0) throw new ConnectivityException();

            await SaveInfoListatiInDatabase(jsonMessageResult.Json);
        }

        /// <summary>
        /// Parses the listing metadata and writes every listing, and its language rows, in one
        /// transaction. The listing with Id 1 is skipped.
        /// </summary>
        private async Task SaveInfoListatiInDatabase(string json)
        {
            InfoListati infoListati = InfoListati.ToObject(json);

            await this._db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
            {
                foreach (Listato listato in infoListati.ListingList)
                {
                    if (listato.Id != 1)
                    {
                        _listatoRepository.Insert(listato, tran);
                        PutLanguagesInDatabase(listato, tran);
                    }
                }
            });
        }

        /// <summary>
        /// Each language id in listato.Lingue is looked up for this listing. A missing row becomes
        /// a new Lingua stamped with the listing's VerData. An existing row is passed through
        /// PrepareForUpdate. Insert is called in both cases.
        /// </summary>
        private void PutLanguagesInDatabase(Listato listato, SQLiteConnection tran)
        {
            foreach (int languageId in listato.Lingue)
            {
                Lingua lingua = _linguaRepository.GetFromListato(languageId, listato.Id, tran);
                if (lingua == null)
                    lingua = new Lingua((ELingua)languageId, listato.Id, listato.VerData);
                else
                    lingua.PrepareForUpdate(listato, tran);

                _linguaRepository.Insert(lingua, tran);
            }
        }

        public async Task<Listato> GetListatoById(int datiListatoListId)
        {
            return await _listatoRepository.GetAsync(datiListatoListId, _linguaRepository);
        }

        public async Task<Listato> GetListatoByKid(int wsCodeKid)
        {
            return await _listatoRepository.GetFromKidAsync(wsCodeKid,_linguaRepository);
        }

        /// <summary>
        /// Resolves the kid to its listing first, because language rows are keyed by listing Id,
        /// not by kid.
        /// </summary>
        public async Task<bool> LanguageExists(int kid, int languageId)
        {
            var listato = await GetListatoByKid(kid);
            return (await _linguaRepository.GetFromListatoAsync(languageId, listato.Id)) != null;

        }

        /// <summary>
        /// True when at least one row for this language and listing has Salvata equal to 1. The
        /// listing Id is read from the fetched listing.
        /// </summary>
        private async Task<bool> IsLinguaSavedInDatabase(int listingId, int languageId)
        {
            var listato = await GetListatoById(listingId);
            var linguaByListato = await _linguaRepository.GetListFromIdAndListatoAsync(languageId, listato.Id);
            var linguaSalvate = linguaByListato.Where(lingua => lingua.Salvata == 1);

            return linguaSalvate.Count() > 0;
        }

        /// <summary>
        /// Handles one language per payload. It parses the JSON, deletes the old rows, then inserts
        /// the new content in its own transaction, so each language commits separately.
        /// </summary>
        private async Task PutListatoInDatabase(string[] jsonDatas, int listingToUpdate, List<int> languagesNeedingUpdate)
        {
            int jsonIndex = 0;

            foreach (var jsonData in jsonDatas)
            {
                int languageToUpdate = languagesNeedingUpdate.ElementAt(jsonIndex);

                var updData2 = UpdData2.ToObject(jsonData);

                // The deletion runs as separate awaited calls before and outside the insert
                // transaction.
                await DeleteData(listingToUpdate, languageToUpdate);

                await this._db.Database.RunInTransactionAsync((SQLiteConnection tran) =>
                {
                    PutLezioniInDatabase(updData2.Lezioni, listingToUpdate, languageToUpdate, tran);
                    PutArgomentiInDatabase(updData2.Argomenti, listingToUpdate, languageToUpdate, tran);
                    PutDomandeERisposteInDatabase(updData2.Domande, listingToUpdate, languageToUpdate, tran);
                    // The version row is touched last, after all content for the language has been
                    // written.
                    UpdateVersionData(listingToUpdate, languageToUpdate, tran);
                });
                updData2 = null;
                jsonIndex++;
            }
        }

        /// <summary>
        /// Removes the rows for this listing and language from all six content tables, so
        /// reinserting a payload does not leave stale rows beside the new ones.
        /// </summary>
        private async Task DeleteData(int listingId, int languageId)
        {
            await _argomentoRepository.DeleteFromListatoAndLinguaAsync(listingId, languageId);
            await _domandaRepository.DeleteFromListatoAndLinguaAsync(listingId, languageId);
            await _lezioneRepository.DeleteFromListatoAndLinguaAsync(listingId, languageId);
            await _rispostaRepository.DeleteFromListatoAndLinguaAsync(listingId, languageId);
            await _rispostaConErroreRepository.DeleteFromListatoAndLinguaAsync(listingId, languageId);
            await _domandaconErroreRepository.DeleteFromListatoAndLinguaAsync(listingId, languageId);
        }

        /// <summary>
        /// Returns without writing if either the listing or the language row is missing. Otherwise
        /// it writes the language row back through Update within the same transaction.
        /// </summary>
        private void UpdateVersionData(int listingId, int languageId, SQLiteConnection tran)
        {
            var elencoListini = _listatoRepository.Get(listingId, tran);
            if (elencoListini == null)
            {
                return;
            }

            var linguaModel = _linguaRepository.GetFromListato(languageId, listingId, tran);
            if (linguaModel == null)
            {
                return;
            }

            _linguaRepository.Update(linguaModel, tran);
        }

        /// <summary>
        /// Each lesson is stamped with the listing and language before insertion, which are the
        /// keys DeleteData later uses to remove it.
        /// </summary>
        private void PutLezioniInDatabase(Lezione[] lezioni, int listingId, int languageId, SQLiteConnection tran)
        {
            foreach (Lezione lezione in lezioni)
            {
                lezione.Listato = listingId;
                lezione.Lingua = languageId;
                _lezioneRepository.Insert(lezione, tran);
            }

            lezioni = null;
        }

        private void PutArgomentiInDatabase(Argomento[] argomenti, int listingId, int languageId, SQLiteConnection tran)
        {
            foreach (Argomento argomento in argomenti)
            {
                argomento.Listato = listingId;
                argomento.Lingua = languageId;
                _argomentoRepository.Insert(argomento, tran);
            }

            argomenti = null;
        }

        private void PutDomandeERisposteInDatabase(Domanda[] domande, int listingId, int languageId, SQLiteConnection tran)
        {
            foreach (Domanda domanda in domande)
            {
                domanda.Listato = listingId;
                domanda.Lingua = languageId;

                _domandaRepository.Insert(domanda, tran);
                // Answers inherit the question's listing, language and IdDomanda, tying them to
                // the question just inserted.
                foreach (Risposta risposta in domanda.Risposte)
                {
                    risposta.Listato = domanda.Listato;
                    risposta.Lingua = domanda.Lingua;
                    risposta.IdDomanda = domanda.IdDomanda;

                    _rispostaRepository.Insert(risposta, tran);
                    // An error record is written only when the answer carries a nested
                    // RisposteConErrore. It is keyed by answer, question, listing and language.
                    if (risposta.RisposteConErrore != null)
                    {
                        RisposteConErrore risposteConErrore = new RisposteConErrore
                        {
                            ErrorID = risposta.RisposteConErrore.ErrorID,
                            ErrorLevel = risposta.RisposteConErrore.ErrorLevel,
                            IdRisposta = risposta.IdRisposta,
                            IdDomanda = risposta.IdDomanda,
                            ListatoDomanda = risposta.Listato,
                            IdLingua = languageId
                        };
                        _rispostaConErroreRepository.Insert(risposteConErrore, tran);
                    }
                }
                // The question's own error record is written after its answers, only when
                // DomandeConErrore is present.
                if (domanda.DomandeConErrore != null)
                {
                    DomandeConErrore domandaConErrore = new DomandeConErrore
                    {
                        ErrorID = domanda.DomandeConErrore.ErrorID,
                        ErrorLevel = domanda.DomandeConErrore.ErrorLevel,
                        IdDomanda = domanda.IdDomanda,
                        ListatoDomanda = domanda.Listato,
                        IdLingua = languageId
                    };
                    _domandaconErroreRepository.Insert(domandaConErrore, tran);
                }
            }
            domande = null;
        }

        /// <summary>
        /// Returns the Id of each language for the listing whose Salvata and Aggiorna are both 1
        /// and whose MajorUpdate equals checkMajor. Example: with checkMajor false, a row with
        /// MajorUpdate true is left out. With no match the result is an empty list, never null.
        /// </summary>
        private async Task<List<int>> GetLanguagesNeedingUpdate(int listingId, bool checkMajor)
        {
            var ret = new List<int>();
            var listaLingue = await _linguaRepository.GetListFromListatoAsync(listingId);
            var lingueSalvate = listaLingue.Where(lingua => { return lingua.Salvata == 1 && lingua.Aggiorna == 1 && lingua.MajorUpdate == checkMajor; });

            if (lingueSalvate == null || lingueSalvate.Count() == 0)
                return ret;

            ret.AddRange(lingueSalvate.Select(lingue =>
            {
                return lingue.IdLingua;
            }));
            return ret;
        }

        /// <summary>
        /// True when any saved language of the listing is flagged for an update with MajorUpdate
        /// set.
        /// </summary>
        public async Task<bool> CheckForMajorUpdate(int listingId)
        {
            var listaLingueConAggiornamentoMajor = await GetLanguagesNeedingUpdate(listingId, true);
            return listaLingueConAggiornamentoMajor.Count > 0;
        }
    }
}
