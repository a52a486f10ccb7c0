/*
 * Keeps the translation-error records of answers, each tied to an answer, its question, listing
 * and language. Rows are deleted per listing and language, inserted on the caller's connection and
 * read back one at a time.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class RispostaConErroreRepository
    {
        private SDatabase _db;
        public RispostaConErroreRepository(SDatabase db)
        {
            _db = db;
        }

        public async Task DeleteFromListatoAndLinguaAsync(int listingId, int languageId)
        {
            await _db.Database.ExecuteAsync("DELETE FROM RISPOSTECONERRORE WHERE LISTATODOMANDA = ? AND IDLINGUA = ?", listingId, languageId);
        }

        public void Insert(RisposteConErrore rce, SQLiteConnection tran)
        {
            // Plain INSERT, so the same record inserted twice is stored twice, and
            // GetFromRispostaAsync then returns only the first row.
            tran.Execute("INSERT INTO RISPOSTECONERRORE(ERRORID, ERRORLEVEL, IDRISPOSTA, IDDOMANDA, LISTATODOMANDA, IDLINGUA) VALUES(?, ?, ?, ?, ?, ?)",
                rce.ErrorID, rce.ErrorLevel, rce.IdRisposta, rce.IdDomanda, rce.ListatoDomanda, rce.IdLingua);
        }

        /// <summary>
        /// Null when the answer has no translation-error record in that language.
        /// </summary>
        public async Task<RisposteConErrore> GetFromRispostaAsync(int answerId, int questionId, int listingId, int languageId)
        {
            // All four keys must match; the parameter order here is answer, question, listing,
            // language.
            return (await _db.Database.QueryAsync<RisposteConErrore>("SELECT * FROM RISPOSTECONERRORE WHERE IDRISPOSTA = ? AND IDDOMANDA = ? AND LISTATODOMANDA = ? AND IDLINGUA = ?", answerId, questionId, listingId, languageId)).FirstOrDefault();
        }
    }
}
