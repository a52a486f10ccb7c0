/*
 * Records DOMANDECONERRORE rows, which attach an error id and an error level to a question of a
 * given listato and language. Inserts join the caller's connection. The lookup and the delete by
 * listato and language use the shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class DomandaConErroreRepository
    {
        private SDatabase _db;
        public DomandaConErroreRepository(SDatabase db)
        {
            _db = db;
        }
        public void Insert(DomandeConErrore dce, SQLiteConnection tran)
        {
            tran.Execute("INSERT INTO DOMANDECONERRORE (ERRORID, ERRORLEVEL, IDDOMANDA, LISTATODOMANDA, IDLINGUA) VALUES(?, ?, ?, ?, ?)",
                dce.ErrorID, dce.ErrorLevel, dce.IdDomanda, dce.ListatoDomanda, dce.IdLingua);
        }

        /// <summary>
        /// Only the first returned row is used when several rows share the same question, listato
        /// and language. If none matches, the result is null.
        /// </summary>
        public async Task<DomandeConErrore> GetFromDomandaAndListatoAsync(int id, int listingId, int idLingua)
        {
            return (await _db.Database.QueryAsync<DomandeConErrore>("SELECT * FROM DOMANDECONERRORE WHERE IDDOMANDA = ? AND LISTATODOMANDA = ? AND IDLINGUA = ?", id, listingId, idLingua)).FirstOrDefault();
        }
        public async Task DeleteFromListatoAndLinguaAsync(int listingId, int languageId)
        {
            await _db.Database.ExecuteAsync("DELETE FROM DOMANDECONERRORE WHERE LISTATODOMANDA = ? AND IDLINGUA = ?", listingId, languageId);
        }
    }

}
