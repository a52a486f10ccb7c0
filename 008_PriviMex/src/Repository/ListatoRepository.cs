using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class ListatoRepository
    {
        private SDatabase _db;
        public ListatoRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// OR REPLACE: a listing downloaded again overwrites the stored one.
        /// </summary>
        public void Insert(Listato listato, SQLiteConnection tran)
        {
            tran.Execute("INSERT OR REPLACE INTO LISTATO(ID, NOME, KID, VERDATA, LISTTYPE, LISTPLUGIN, LASTVERDATA, WDESCR, WTITLE) VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?)",
                listato.Id, listato.Nome, listato.Kid, listato.VerData, listato.ListType, listato.ListPlugin, listato.LastVerData, listato.WDescr, listato.WTitle);
        }

        public Listato Get(int id, SQLiteConnection tran)
        {
            return tran.Query<Listato>("SELECT * FROM LISTATO WHERE ID = ?", id).FirstOrDefault();
        }

        /// <summary>
        /// With its stored languages filled in; null when the listing is not stored.
        /// </summary>
        public async Task<Listato> GetAsync(int id, LinguaRepository linguaRepository)
        {
            var listato = (await _db.Database.QueryAsync<Listato>("SELECT * FROM LISTATO WHERE ID = ?", id)).FirstOrDefault();
            return await WithLanguages(listato, linguaRepository);
        }

        /// <summary>
        /// The first stored listing of this licence kind, with its languages; null when none.
        /// </summary>
        public async Task<Listato> GetFromKidAsync(int kid, LinguaRepository linguaRepository)
        {
            var listato = (await _db.Database.QueryAsync<Listato>("SELECT * FROM LISTATO WHERE KID = ? ORDER BY ID", kid)).FirstOrDefault();
            return await WithLanguages(listato, linguaRepository);
        }

        private async Task<Listato> WithLanguages(Listato listato, LinguaRepository linguaRepository)
        {
            if (listato != null)
            {
                listato.SetLanguages(await linguaRepository.GetListFromListatoAsync(listato.Id));
            }
            return listato;
        }
    }
}
