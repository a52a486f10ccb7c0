/*
 * Keeps a list of FACSIMILEBADGE rows for each code, in which the row with the highest ID counts
 * as the current badge. New rows start with SHARED, AVERAGEERROR, ISCONQUEST, PERCENTAGECOMPLETED
 * and TYPE all set to zero. UpdateAsync and UpdateSharedAsync then change a single row chosen by
 * its ID.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class FacSimileBadgeRepository
    {
        private SDatabase _db;
        public FacSimileBadgeRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// ORDER BY ID DESC LIMIT 1 picks the newest row for the code. Returns null if the code has
        /// no row.
        /// </summary>
        public async Task<FacSimileBadge> GetFromCodiceAsync(int codeId)
        {
            return (await _db.Database.QueryAsync<FacSimileBadge>("SELECT * FROM FACSIMILEBADGE WHERE CODEID = ? ORDER BY ID DESC LIMIT 1", codeId)).FirstOrDefault();
        }

        public async Task UpdateAsync(FacSimileBadge badge)
        {
            await _db.Database.ExecuteAsync("UPDATE FACSIMILEBADGE SET AVERAGEERROR = ?, ISCONQUEST = ?, PERCENTAGECOMPLETED = ?, TYPE = ? WHERE ID = ?", badge.AverageError, badge.IsConquest, badge.PercentageCompleted, badge.Type, badge.Id);
        }

        /// <summary>
        /// Only SHARED changes, to 1; the other fields of the passed badge are ignored.
        /// </summary>
        public async Task UpdateSharedAsync(FacSimileBadge badge)
        {
            await _db.Database.ExecuteAsync("UPDATE FACSIMILEBADGE SET SHARED = 1 WHERE ID = ?", badge.Id);
        }

        public async Task InsertNewAsync(int codeId)
        {
            await _db.Database.ExecuteAsync("INSERT OR IGNORE INTO FACSIMILEBADGE(CODEID, SHARED, AVERAGEERROR, ISCONQUEST, PERCENTAGECOMPLETED, TYPE) VALUES(?, ?, ?, ?, ?, ?)",
                codeId, 0, 0, 0, 0, 0);
        }
        public async Task<System.Collections.Generic.List<FacSimileBadge>> GetListFromCodiceAsync(int codiceId)
        {
            return await _db.Database.QueryAsync<FacSimileBadge>("SELECT * FROM FACSIMILEBADGE WHERE CODEID = ? ORDER BY ID ASC;", codiceId);
        }

        /// <summary>
        /// Inserts a zeroed row only when the code has no badge yet, so calling it again does not
        /// add a second row. InsertNewAsync, by contrast, adds a new row on every call unless a
        /// constraint blocks it.
        /// </summary>
        public async Task InsertFirstAsync(int activeCodeId)
        {
            var badge = (await _db.Database.QueryAsync<FacSimileBadge>("SELECT * FROM FACSIMILEBADGE WHERE CODEID = ?", activeCodeId)).FirstOrDefault();
            if (badge == null)
                await _db.Database.ExecuteAsync("INSERT INTO FACSIMILEBADGE(CODEID, SHARED, AVERAGEERROR, ISCONQUEST, PERCENTAGECOMPLETED, TYPE) VALUES(?, ?, ?, ?, ?, ?)",
                activeCodeId, 0, 0, 0, 0, 0);
        }
    }
}
