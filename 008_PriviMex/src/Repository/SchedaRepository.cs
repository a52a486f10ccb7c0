/*
 * Reads and writes exercise sheets in SCHEDA. Full rows go through Columns and Values, which must
 * list the same 28 fields in the same order because Insert, Update and UpdateAsync bind them by
 * position, while list screens read only SheetItemColumns into SheetItem. Methods taking a
 * SQLiteConnection run inside the caller's transaction and the others run on SDatabase's async
 * connection. A downloaded sheet is found by its server ids and candidate, while updates and
 * deletes use the local Id that Insert returns.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.Util;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class SchedaRepository
    {
        /// <summary>
        /// The local ID is left out: the database assigns it on insert, and Update uses it only in
        /// the WHERE clause.
        /// </summary>
        private const string Columns = "IDSHW, IDSLW, LISTATO, LINGUA, LEZIONE, NOMEGRUPPO, IDB, IDC, IDG, NUMGRUPPO, TOTQUIZ, SALTATE, ERRORI, TOTTIME, ABILITATA, IDONEO, TIPO1, TIPO2, MAXTIME, DATA, TITLE64, FATTA, PROVA, COUNT, IDMACROMODOQUIZ, IDCANDIDATO, IDCODICE, SALVATA";
        /// <summary>
        /// A narrower set for the sheet lists; unlike Columns, it includes ID.
        /// </summary>
        private const string SheetItemColumns = "ID, FATTA, IDONEO, COUNT, IDB, IDC, IDG, ERRORI, SALTATE, ABILITATA, NOMEGRUPPO, NUMGRUPPO, PROVA";

        private SDatabase _db;
        public SchedaRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// The candidate's sheets of one group of a book, in sheet number order.
        /// </summary>
        public async Task<IEnumerable<SheetItem>> GetSheetItemsFromListatoAndCandidatoAndCodiceAsync(int listingId, int candidateId, int codeId, Gruppo group)
        {
            // A group is the Idb, Idc, Idg triple; sheets come ordered by group number, then by
            // ID.
            return await _db.Database.QueryAsync<SheetItem>("SELECT " + SheetItemColumns + " FROM SCHEDA WHERE LISTATO = ? AND IDCANDIDATO = ? AND IDCODICE = ? AND IDB = ? AND IDC = ? AND IDG = ? ORDER BY NUMGRUPPO, ID",
                listingId, candidateId, codeId, group.Idb, group.Idc, group.Idg);
        }

        /// <summary>
        /// The candidate's school (custom) sheets of one type pair; these have a negative Idb.
        /// </summary>
        public async Task<IEnumerable<SheetItem>> GetCustomSheetItemsAsync(int candidateId, int listingId, ETipoSchedaPersonalizzata tipo1, ETipoSchedaPersonalizzataEsame tipo2)
        {
            // The enums are cast to int to compare with the stored TIPO1 and TIPO2 values.
            return await _db.Database.QueryAsync<SheetItem>("SELECT " + SheetItemColumns + " FROM SCHEDA WHERE IDCANDIDATO = ? AND LISTATO = ? AND IDB < 0 AND TIPO1 = ? AND TIPO2 = ? ORDER BY ID",
                candidateId, listingId, (int)tipo1, (int)tipo2);
        }

        public async Task<List<Scheda>> GetListFromCodeAsync(int codeId)
        {
            return await _db.Database.QueryAsync<Scheda>("SELECT * FROM SCHEDA WHERE IDCODICE = ?", codeId);
        }

        public async Task<long> GetCountFromCodeAndBookAsync(int codeId, int bookId, int candidateId, int listingId)
        {
            return await _db.Database.ExecuteScalarAsync<long>("SELECT COUNT(*) FROM SCHEDA WHERE IDCODICE = ? AND IDB = ? AND IDCANDIDATO = ? AND LISTATO = ?",
                codeId, bookId, candidateId, listingId);
        }

        /// <summary>
        /// In demo mode only the sheets open to the demo (PROVA > 0) count.
        /// </summary>
        public async Task<long> GetCountFromCodeAndDemoModeAsync(int codeId, bool isDemo)
        {
            if (isDemo)
            {
                // Example: a code with 30 sheets, of which 5 have PROVA 1, counts 5 in demo mode
                // and 30 otherwise.
                return await _db.Database.ExecuteScalarAsync<long>("SELECT COUNT(*) FROM SCHEDA WHERE IDCODICE = ? AND PROVA > 0", codeId);
            }
            return await _db.Database.ExecuteScalarAsync<long>("SELECT COUNT(*) FROM SCHEDA WHERE IDCODICE = ?", codeId);
        }

        /// <summary>
        /// The stored copy of a downloaded sheet (same server ids and candidate); null when absent.
        /// </summary>
        public Scheda Get(Scheda scheda, SQLiteConnection tran)
        {
            // Matched on the server pair IdsHw and IdsLw plus the candidate, not on the local Id.
            return tran.Query<Scheda>("SELECT * FROM SCHEDA WHERE IDSHW = ? AND IDSLW = ? AND IDCANDIDATO = ?", scheda.IdsHw, scheda.IdsLw, scheda.IdCandidato).FirstOrDefault();
        }

        /// <summary>
        /// Returns the id of the new row, which the quiz rows of the sheet refer to.
        /// </summary>
        public long Insert(Scheda scheda, SQLiteConnection tran)
        {
            tran.Execute("INSERT INTO SCHEDA(" + Columns + ") VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", Values(scheda).ToArray());
            // last_insert_rowid belongs to the connection, so it must be read on tran right after
            // the INSERT to give this row's id.
            return tran.ExecuteScalar<long>("SELECT last_insert_rowid()");
        }

        /// <summary>
        /// Rewrites every column of the row with the sheet's Id.
        /// </summary>
        public void Update(Scheda scheda, SQLiteConnection tran)
        {
            // Id is appended after the 28 column values to fill the final WHERE ID = ?
            // placeholder.
            tran.Execute(UpdateSql(), Values(scheda).Concat(new object[] { scheda.Id }).ToArray());
        }

        public async Task UpdateAsync(Scheda scheda)
        {
            await _db.Database.ExecuteAsync(UpdateSql(), Values(scheda).Concat(new object[] { scheda.Id }).ToArray());
        }

        public List<Scheda> GetListFromListingId(int listingId, SQLiteConnection tran)
        {
            return tran.Query<Scheda>("SELECT * FROM SCHEDA WHERE LISTATO = ?", listingId);
        }

        public void Delete(int id, SQLiteConnection tran)
        {
            // Removes only the SCHEDA row; no other table is touched here.
            tran.Execute("DELETE FROM SCHEDA WHERE ID = ?", id);
        }

        /// <summary>
        /// Null when no sheet has this id.
        /// </summary>
        public async Task<Scheda> GetAsync(int id)
        {
            return (await _db.Database.QueryAsync<Scheda>("SELECT * FROM SCHEDA WHERE ID = ?", id)).FirstOrDefault();
        }

        private static string UpdateSql()
        {
            // Splitting Columns on commas gives names such as " IDSLW"; Trim drops the space,
            // producing "UPDATE SCHEDA SET IDSHW = ?, IDSLW = ?, ..., SALVATA = ? WHERE ID = ?"
            // with 29 placeholders.
            return "UPDATE SCHEDA SET " + string.Join(", ", Columns.Split(',').Select(column => column.Trim() + " = ?")) + " WHERE ID = ?";
        }

        private static List<object> Values(Scheda s)
        {
            // The order must stay that of Columns, with IdsHw first and Salvata last.
            return new List<object>
            {
                s.IdsHw, s.IdsLw, s.Listato, s.Lingua, s.Lezione, s.NomeGruppo, s.Idb, s.Idc, s.Idg, s.NumGruppo, s.TotQuiz, s.Saltate, s.Errori, s.Tottime,
                s.Abilitata, s.Idoneo, s.Tipo1, s.Tipo2, s.MaxTime, s.Data, s.Title64, s.Fatta, s.Prova, s.Count, s.IdMacroModoQuiz, s.IdCandidato, s.IdCodice, s.Salvata
            };
        }
    }
}
