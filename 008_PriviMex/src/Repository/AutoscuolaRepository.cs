/*
 * Saves and loads single AUTOSCUOLA records by id on the shared async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class AutoscuolaRepository
    {
        private SDatabase _db;
        public AutoscuolaRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// INSERT OR REPLACE makes this an upsert. When the new row conflicts with a stored row on
        /// a unique key, the stored row is dropped and this one is written, so every listed column
        /// takes the values of the passed object.
        /// </summary>
        public async Task InsertAsync(Autoscuola autoscuola)
        {
            await _db.Database.ExecuteAsync("INSERT OR REPLACE INTO AUTOSCUOLA (IDAUTOSCUOLA, DISTANZA, EMAIL, NOME, TELEFONO, LATITUDINE, LONGITUDINE, SITO, LOGOURL, CHATMODE, PROVINCIA, INDIRIZZO) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                 autoscuola.IdAutoscuola, autoscuola.Distanza, autoscuola.EMail, autoscuola.Nome, autoscuola.Telefono, autoscuola.Latitudine, autoscuola.Longitudine, autoscuola.Sito, autoscuola.LogoUrl, autoscuola.ChatMode, autoscuola.Provincia, autoscuola.Indirizzo);
        }

        /// <summary>
        /// Returns null when no row has that id.
        /// </summary>
        public async Task<Autoscuola> GetAsync(int id)
        {
            return (await _db.Database.QueryAsync<Autoscuola>("SELECT * FROM AUTOSCUOLA WHERE IDAUTOSCUOLA = ?", id)).FirstOrDefault();
        }
    }
}
