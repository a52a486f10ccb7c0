/*
 * Stores DOMANDA question rows per listato and language. The insert runs on the caller's
 * connection, while the single-row lookup and the bulk delete use the shared async one. Through
 * IDARGOMENTO, the same rows feed the topic counts computed in ArgomentoRepository.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class DomandaRepository
    {
        private SDatabase _db;
        public DomandaRepository(SDatabase db)
        {
            _db = db;
        }
        /// <summary>
        /// Filters on id, language and listato together and returns null when nothing matches. If
        /// several rows match, the first one returned is used.
        /// </summary>
        public async Task<Domanda> GetFromLinguaAndListatoAsync(int id, int linguaId, int listingId)
        {
            return (await _db.Database.QueryAsync<Domanda>("SELECT * FROM DOMANDA WHERE IdDomanda = ? AND LINGUA = ? AND LISTATO = ?", id, linguaId, listingId)).FirstOrDefault();
        }
        public void Insert(Domanda domanda, SQLiteConnection tran)
        {
            tran.Execute("INSERT INTO DOMANDA(IDDOMANDA, LISTATO, LINGUA, TEXT, IMAGEID, IDARGOMENTO, EXTRA) VALUES(?, ?, ?, ?, ?, ?, ?)",
                domanda.IdDomanda, domanda.Listato, domanda.Lingua, domanda.Text, domanda.ImageId, domanda.IdArgomento, domanda.Extra);
        }
        public async Task DeleteFromListatoAndLinguaAsync(int listingId, int languageId)
        {
            await _db.Database.ExecuteAsync("DELETE FROM DOMANDA WHERE LISTATO = ? AND LINGUA = ?", listingId, languageId);
        }
    }
}
