/*
 * Keeps the CORSO rows of each listato, each placed under a book through IDB. The delete by
 * listato and the inserts run on a connection the caller passes in. The courses of one book are
 * read on the shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    class CorsoRepository
    {
        private SDatabase _db;
        public CorsoRepository(SDatabase db)
        {
            _db = db;
        }

        public void DeleteFromListato(int listingId, SQLiteConnection tran)
        {
            tran.Execute("DELETE FROM CORSO WHERE LISTATO = ?", listingId);
        }

        public void Insert(Corso corso, SQLiteConnection tran)
        {
            // OR IGNORE skips a row that collides on a unique constraint without raising an error,
            // so the stored copy stays as it is.
            tran.Execute("INSERT OR IGNORE INTO CORSO(IDB, IDC, NAME, ICONACORSO, LISTATO) VALUES(?, ?, ?, ?, ?)",
                corso.Idb, corso.Idc, corso.Name, corso.IconaCorso, corso.Listato);
        }

        public async Task<List<Corso>> GetListFromListatoAndBookAsync(int listingId, int idBook)
        {
            return await _db.Database.QueryAsync<Corso>("SELECT * FROM CORSO WHERE LISTATO = ? AND IDB = ?", listingId, idBook);
        }
    }
}
