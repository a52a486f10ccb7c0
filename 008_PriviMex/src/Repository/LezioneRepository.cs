/*
 * Stores LEZIONE rows per listato and language. Inserts run on the caller's connection, while the
 * delete by listato and language and both reads use the shared async one. Both reads filter on
 * listato only, so they return lessons in every language.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class LezioneRepository
    {
        private SDatabase _db;
        public LezioneRepository(SDatabase db)
        {
            _db = db;
        }
        public void Insert(Lezione lezione, SQLiteConnection tran)
        {
            // IdDravofen is stored in column IDSIDA, the column GetFromListatoAndIdDravofenAsync
            // filters on.
            tran.Execute("INSERT INTO LEZIONE(IDLEZIONE, IDSIDA, LISTATO, LINGUA, DESCR, ICON) VALUES (?, ?, ?, ?, ?, ?)",
                lezione.IdLezione, lezione.IdDravofen, lezione.Listato, lezione.Lingua, lezione.Descr, lezione.Icon);
        }
        public async Task DeleteFromListatoAndLinguaAsync(int listingId, int languageId)
        {
            await _db.Database.ExecuteAsync("DELETE FROM LEZIONE WHERE LISTATO = ? AND LINGUA = ?", listingId, languageId);
        }
        public async Task<System.Collections.Generic.List<Lezione>> GetListFromListatoAsync(int listingId)
        {
            return await _db.Database.QueryAsync<Lezione>("SELECT * FROM LEZIONE WHERE LISTATO = ?", listingId);
        }

        /// <summary>
        /// The lessonId argument is compared with IDSIDA, not with IDLEZIONE. Returns null if no
        /// row matches.
        /// </summary>
        public async Task<Lezione> GetFromListatoAndIdDravofenAsync(int listingId, int lessonId)
        {
            return (await _db.Database.QueryAsync<Lezione>("SELECT * FROM LEZIONE WHERE LISTATO = ? AND IDSIDA = ?", listingId, lessonId)).FirstOrDefault();
        }
    }
}
