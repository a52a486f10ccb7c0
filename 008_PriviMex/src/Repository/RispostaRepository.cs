/*
 * Stores the answers of questions per listing and language. Rows of a listing-language pair are
 * deleted together, inserted one by one on the caller's connection and read back per question.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class RispostaRepository
    {
        private SDatabase _db;
        public RispostaRepository(SDatabase db)
        {
            _db = db;
        }

        public async Task DeleteFromListatoAndLinguaAsync(int listingId, int languageId)
        {
            await _db.Database.ExecuteAsync("DELETE FROM RISPOSTA WHERE LISTATO = ? AND LINGUA = ?", listingId, languageId);
        }

        public void Insert(Risposta risposta, SQLiteConnection tran)
        {
            // ID is not in the column list, so the database fills it; GetListFromDomandaAsync
            // orders by it.
            tran.Execute("INSERT INTO RISPOSTA(IDRISPOSTA, LISTATO, LINGUA, IDDOMANDA, RISPOSTAESATTA, DEPENNATO, TEXT, IDIMMAGINE, EXTRA, COMMENTO, IDIMMAGINECOMMENTO) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                risposta.IdRisposta, risposta.Listato, risposta.Lingua, risposta.IdDomanda, risposta.RispostaEsatta, risposta.Depennato, risposta.Text, risposta.IdImmagine, risposta.Extra, risposta.Commento, risposta.IdImmagineCommento);
        }

        /// <summary>
        /// The answers of a question in one language, in download order.
        /// </summary>
        public async Task<List<Risposta>> GetListFromDomandaAsync(int questionId, int languageId, int listingId)
        {
            // Arguments go question, language, listing to match the placeholders, unlike the
            // listing-then-language order of DeleteFromListatoAndLinguaAsync.
            return await _db.Database.QueryAsync<Risposta>("SELECT * FROM RISPOSTA WHERE IDDOMANDA = ? AND LINGUA = ? AND LISTATO = ? ORDER BY ID", questionId, languageId, listingId);
        }
    }
}
