/*
 * Keeps GRUPPO rows, which sit under a book and a course (IDB, IDC) of a listato. The bulk delete
 * and the inserts use the caller's connection. Listing the groups of one listato, book and course
 * uses the shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class GruppoRepository
    {
        private SDatabase _db;
        public GruppoRepository(SDatabase db)
        {
            _db = db;
        }

        public void DeleteFromListato(int listingId, SQLiteConnection tran)
        {
            tran.Execute("DELETE FROM GRUPPO WHERE LISTATO = ?", listingId);
        }

        public void Insert(Gruppo gruppo, SQLiteConnection tran)
        {
            // OR IGNORE drops a row that would break a uniqueness constraint without raising an
            // error.
            tran.Execute("INSERT OR IGNORE INTO GRUPPO(IDB, IDC, IDG, NAME, LISTATO, ICONA, LEZIONE) VALUES(?, ?, ?, ?, ?, ?, ?)",
                gruppo.Idb, gruppo.Idc, gruppo.Idg, gruppo.Name, gruppo.Listato, gruppo.Icona, gruppo.Lezione);
        }

        public async Task<List<Gruppo>> GetListFromListatoAndBookAndCorsoAsync(int listingId, int idBook, int idCourse)
        {
            return await _db.Database.QueryAsync<Gruppo>("SELECT * FROM GRUPPO WHERE Listato = ? AND Idb = ? AND Idc = ?", listingId, idBook, idCourse);
        }
    }
}
