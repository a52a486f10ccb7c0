using PriviMex.Data;
using PriviMex.Model.Entities.Badge;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    /// <summary>
    /// TOPICSBADGE has no key column: a badge is addressed by its code and level.
    /// </summary>
    public class TopicBadgeRepository
    {
        private SDatabase _db;
        public TopicBadgeRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Null when the code has no badge of this level.
        /// </summary>
        public async Task<TopicsBadge> GetFromCodiceIdAndLevel(int codeId, int level)
        {
            return (await _db.Database.QueryAsync<TopicsBadge>("SELECT * FROM TOPICSBADGE WHERE CODEID = ? AND LEVEL = ?", codeId, level)).FirstOrDefault();
        }

        public async Task Update(TopicsBadge badge)
        {
            await _db.Database.ExecuteAsync("UPDATE TOPICSBADGE SET AVERAGEERROR = ?, ISCONQUEST = ?, PERCENTAGECOMPLETED = ? WHERE CODEID = ? AND LEVEL = ?",
                badge.AverageError, badge.IsConquest, badge.PercentageCompleted, badge.CodeId, badge.Level);
        }

        /// <summary>
        /// Sets SHARED to 1 and nothing else, like FacSimileBadgeRepository.UpdateSharedAsync.
        /// </summary>
        public async Task UpdateSharedAsync(TopicsBadge badge)
        {
            await _db.Database.ExecuteAsync("UPDATE TOPICSBADGE SET SHARED = 1 WHERE CODEID = ? AND LEVEL = ?", badge.CodeId, badge.Level);
        }

        /// <summary>
        /// Level 1 first.
        /// </summary>
        public async Task<List<TopicsBadge>> GetListFromCodiceAsync(int codeId)
        {
            return await _db.Database.QueryAsync<TopicsBadge>("SELECT * FROM TOPICSBADGE WHERE CODEID = ? ORDER BY LEVEL ASC", codeId);
        }

        /// <summary>
        /// Creates the zeroed badges of every level for a code that has none yet, so a second
        /// call adds nothing.
        /// </summary>
        public async Task InsertFirstAsync(int codeId)
        {
            var badges = await GetListFromCodiceAsync(codeId);
            if (badges.Any())
            {
                return;
            }
            for (int level = 1; level <= TopicsBadge.Levels; level++)
            {
                await _db.Database.ExecuteAsync("INSERT INTO TOPICSBADGE(CODEID, SHARED, AVERAGEERROR, ISCONQUEST, PERCENTAGECOMPLETED, LEVEL) VALUES(?, ?, ?, ?, ?, ?)",
                    codeId, 0, 0, 0, 0, level);
            }
        }
    }
}
