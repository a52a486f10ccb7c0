/*
 * Maintains CODICE rows, which tie a candidate to a listato and carry four badge counters. Saving
 * a code keeps the counters already stored locally, and UpdateBadgeCountersAsync later rewrites
 * only those four counters. Clearing SCHEDEMASK runs on a connection the caller passes in.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class CodiceRepository
    {
        private SDatabase _db;
        public CodiceRepository(SDatabase db)
        {
            _db = db;
        }
        public void SetSchedeMaskToNull(int id, SQLiteConnection tran)
        {
            tran.Execute("UPDATE CODICE SET SCHEDEMASK = NULL WHERE IDCODICE = ?", id);
        }

        /// <summary>
        /// Matches both the code id and the candidate, so a code that belongs to another candidate
        /// yields null.
        /// </summary>
        public async Task<Codice> GetFromCandidatoAsync(int id, int candidateId)
        {
            return (await _db.Database.QueryAsync<Codice>("SELECT * FROM CODICE WHERE IDCANDIDATO = ? AND IDCODICE = ?", candidateId, id)).FirstOrDefault();
        }

        public async Task InsertAsync(Codice codice)
        {
            // The stored row is read first because INSERT OR REPLACE rewrites the whole row.
            // Copying its four counters onto the incoming object stops them from being reset to
            // whatever values the caller sent.
            var c = (await _db.Database.QueryAsync<Codice>("SELECT * FROM CODICE WHERE IDCODICE = ?", codice.IdCodice)).FirstOrDefault();
            if (c != null)
            {
                codice.TopicsErrorCount = c.TopicsErrorCount;
                codice.TopicsSheetCount = c.TopicsSheetCount;
                codice.FacSimileSheetCount = c.FacSimileSheetCount;
                codice.FacSimileErrorCount = c.FacSimileErrorCount;
            }
            await _db.Database.ExecuteAsync("INSERT OR REPLACE INTO CODICE (IDCODICE, IDCANDIDATO, IDLISTATO, STRINGACODICE, NOMECD, MAXLIBERE, RIPETE, SCHEDEMASK, IDLINGUAATTIVA, TOPICSERRORCOUNT, TOPICSSHEETCOUNT, FACSIMILEERRORCOUNT, FACSIMILESHEETCOUNT) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                 codice.IdCodice, codice.IdCandidato, codice.IdListato, codice.StringaCodice, codice.NomeCd, codice.MaxLibere, codice.Ripete, codice.SchedeMask, codice.IdLinguaAttiva, codice.TopicsErrorCount, codice.TopicsSheetCount, codice.FacSimileErrorCount, codice.FacSimileSheetCount);
        }

        /// <summary>
        /// Writes only the four counters of the row with codice.IdCodice. If no row has that id,
        /// nothing changes.
        /// </summary>
        public async Task UpdateBadgeCountersAsync(Codice codice)
        {
            await _db.Database.ExecuteAsync("UPDATE CODICE SET TOPICSERRORCOUNT = ?, TOPICSSHEETCOUNT = ?, FACSIMILEERRORCOUNT = ?, FACSIMILESHEETCOUNT = ? WHERE IDCODICE = ?",
                 codice.TopicsErrorCount, codice.TopicsSheetCount, codice.FacSimileErrorCount, codice.FacSimileSheetCount, codice.IdCodice);
        }
    }
}
