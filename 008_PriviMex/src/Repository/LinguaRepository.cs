/*
 * Manages LINGUA rows, one for each language of a listato, each with a data version and flags for
 * saved and pending updates. Insert replaces a conflicting row outright. Update marks a language
 * as saved once its data is written. Insert, Update and one lookup run on the caller's connection,
 * and the other reads use the shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class LinguaRepository
    {
        private SDatabase _db;

        public LinguaRepository(SDatabase db)
        {
            _db = db;
        }

        public Lingua GetFromListato(int id, int listatoId, SQLiteConnection tran)
        {
            return tran.Query<Lingua>("SELECT * FROM LINGUA WHERE IDLINGUA = ? AND IDLISTATO = ?", id, listatoId).FirstOrDefault();
        }

        public void Update(Lingua lingua, SQLiteConnection tran)
        {
            // Besides storing VerData, this sets SALVATA to 1, AGGIORNA to 0 and MAJORUPDATE to
            // false, whatever values the passed object holds.
            tran.Execute("UPDATE LINGUA SET VERDATA = ?, SALVATA = ?, AGGIORNA = ?, MAJORUPDATE = ? WHERE IDLINGUA = ? AND IDLISTATO = ?", lingua.VerData, 1, 0, false, lingua.IdLingua, lingua.IdListato);
        }
        public async Task<Lingua> GetFromListatoAsync(int id, int listatoId)
        {
            return (await _db.Database.QueryAsync<Lingua>("SELECT * FROM LINGUA WHERE IDLINGUA = ? AND IDLISTATO = ?", id, listatoId)).FirstOrDefault();
        }

        public async Task<System.Collections.Generic.List<Lingua>> GetListFromIdAndListatoAsync(int id, int listatoId)
        {
            return await _db.Database.QueryAsync<Lingua>("SELECT * FROM LINGUA WHERE IDLINGUA = ? AND IDLISTATO = ?", id, listatoId);
        }

        public void Insert(Lingua lingua, SQLiteConnection tran)
        {
            // OR REPLACE overwrites the stored row on a key conflict, so the SALVATA, AGGIORNA and
            // MAJORUPDATE values already stored are replaced by those of the incoming object.
            tran.Execute("INSERT OR REPLACE INTO LINGUA(VERDATA, IDLINGUA, IDLISTATO, SALVATA, AGGIORNA, IMMAGINE, NOME, TRADUZIONE, MAJORUPDATE) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?)",
                lingua.VerData, lingua.IdLingua, lingua.IdListato, lingua.Salvata, lingua.Aggiorna, lingua.Immagine, lingua.Nome, lingua.Traduzione, lingua.MajorUpdate);
        }

        public async Task<System.Collections.Generic.List<Lingua>> GetListFromListatoAsync(int listatoId)
        {
            return await _db.Database.QueryAsync<Lingua>("SELECT * FROM LINGUA WHERE IDLISTATO = ?", listatoId);
        }
    }
}
