/*
 * Reads and writes ARGOMENTO topic rows and counts how often each topic occurs among answered quiz
 * questions. Insert runs synchronously on a connection the caller passes in, so it joins whatever
 * batch or transaction the caller has open on it. The reads and the delete use the shared async
 * connection of SDatabase.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.ViewModels;
using SQLite;
using System;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class ArgomentoRepository
    {
        private SDatabase _db;
        public ArgomentoRepository(SDatabase db)
        {
            _db = db;
        }
        public void Insert(Argomento argomento, SQLiteConnection tran)
        {
            tran.Execute("INSERT INTO ARGOMENTO(IDARGOMENTO, LISTATO, LINGUA, DESCR) VALUES (?, ?, ?, ?)", argomento.IdArgomento, argomento.Listato, argomento.Lingua, argomento.Descr);
        }
        /// <summary>
        /// For one sheet, joins DOMANDA to QUIZ on question id and keeps the rows that match the
        /// sheet's language and listato and have ESITOX equal to 4. It counts them per IDARGOMENTO
        /// and returns only the four topics with the highest counts, largest first. The list is
        /// empty when nothing matches.
        /// </summary>
        public async Task<System.Collections.Generic.List<ArgumentStatistics>> GetArgumentsStatisticsFromSchedaAsync(Scheda scheda)
        {
            return await _db.Database.QueryAsync<ArgumentStatistics>("SELECT IDARGOMENTO as ArgumentId, COUNT(IDARGOMENTO) AS Count FROM DOMANDA JOIN QUIZ WHERE DOMANDA.IdDomanda = QUIZ.QuestionIndex AND QUIZ.SheetId = ? AND DOMANDA.LINGUA = ? AND DOMANDA.LISTATO = ? AND QUIZ.ESITOX = ? GROUP BY IDARGOMENTO ORDER BY COUNT DESC LIMIT 4",
                scheda.Id, scheda.Lingua, scheda.Listato, 4);
        }

        public async Task<string> GetArgumentTitleAsync(int id, Scheda scheda)
        {
            return await _db.Database.ExecuteScalarAsync<string>("SELECT DESCR FROM ARGOMENTO WHERE IDARGOMENTO = ? AND LISTATO = ? AND LINGUA = ?", id, scheda.Listato, scheda.Lingua);
        }

        public async Task DeleteFromListatoAndLinguaAsync(int listingId, int languageId)
        {
            await _db.Database.ExecuteAsync("DELETE FROM ARGOMENTO WHERE LISTATO = ? AND LINGUA = ?", listingId, languageId);
        }
    }
}
