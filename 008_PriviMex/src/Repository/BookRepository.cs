/*
 * Keeps the BOOK rows of one listato. The delete and the insert run on a connection the caller
 * passes in, so clearing a listato and refilling it can happen in one batch. The read uses the
 * shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class BookRepository
    {
        private SDatabase _db;
        public BookRepository(SDatabase db)
        {
            _db = db;
        }
        public async Task<List<Book>> GetListFromListatoAsync(int listingId)
        {
            return await _db.Database.QueryAsync<Book>("SELECT * FROM BOOK WHERE LISTATO = ?", listingId);
        }
        public void DeleteFromListato(int listingId, SQLiteConnection tran)
        {
            tran.Execute("DELETE FROM BOOK WHERE LISTATO = ?", listingId);
        }
        public void Insert(Book book, SQLiteConnection tran)
        {
            // OR IGNORE skips a row that would break a uniqueness constraint instead of throwing.
            tran.Execute("INSERT OR IGNORE INTO BOOK(IDB, NAME, LISTATO) VALUES(?, ?, ?)", book.Idb, book.Name, book.Listato);
        }
    }
}
