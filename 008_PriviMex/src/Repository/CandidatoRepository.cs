/*
 * Saves and loads CANDIDATO records on the shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class CandidatoRepository
    {
        private SDatabase _db;
        public CandidatoRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Upserts by IdCandidato. It first looks up a stored row with the same id, inserts when
        /// there is none and otherwise updates the stored row by primary key. The result is the row
        /// count that sqlite-net reports.
        /// </summary>
        public async Task<int> InsertAsync(Candidato candidato)
        {
            var item = await _db.Database.Table<Candidato>().Where(cand => cand.IdCandidato == candidato.IdCandidato).FirstOrDefaultAsync();
            if (item == null)
                return await _db.Database.InsertAsync(candidato);
            else
                return await _db.Database.UpdateAsync(candidato);
        }

        public async Task<Candidato> GetAsync(int id)
        {
            return (await _db.Database.QueryAsync<Candidato>("SELECT * FROM CANDIDATO WHERE IDCANDIDATO = ?", id)).FirstOrDefault();
        }
    }
}
