/*
 * Stores a sheet's quiz answers in the QUIZ table, one row per question and answer with its
 * outcome (ESITOX) and its sheet. Insert, delete and update run on a connection the caller passes,
 * so they can share its transaction, while reads use the shared async database.
 * GetRipassoErroriDemoAsync joins SCHEDA to gather answers across the sheets of several groups.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.MobileMgrService;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class QuizRepository
    {
        private SDatabase _db;
        public QuizRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// This is a plain INSERT, so a repeated call adds a second row for the same quiz.
        /// </summary>
        public void Insert(Quiz quiz, SQLiteConnection tran)
        {
            tran.Execute("INSERT INTO QUIZ(IDQESTATQUIZ, ESITOX, QUESTIONINDEX, ANSWERINDEX, SHEETID) VALUES(?, ?, ?, ?, ?)",
                quiz.IdQeStatQuiz, quiz.EsitoX, quiz.QuestionIndex, quiz.AnswerIndex, quiz.SheetId);
        }

        public void DeleteFromIdScheda(int sheetId, SQLiteConnection tran)
        {
            tran.Execute("DELETE FROM QUIZ WHERE SHEETID = ?", sheetId);
        }

        /// <summary>
        /// Writes the outcome of the quiz row with the same server id in the same sheet.
        /// </summary>
        public void UpdateFromQEstatQuiz(Quiz quiz, SQLiteConnection tran)
        {
            // Matching on SHEETID as well leaves rows of other sheets with the same IdQeStatQuiz
            // untouched.
            tran.Execute("UPDATE QUIZ SET ESITOX = ? WHERE IDQESTATQUIZ = ? AND SHEETID = ?", quiz.EsitoX, quiz.IdQeStatQuiz, quiz.SheetId);
        }

        /// <summary>
        /// In insertion order, which is the order of the sheet's questions and answers.
        /// </summary>
        public async Task<List<Quiz>> GetListFromSchedaIdAsync(int sheetId)
        {
            return await _db.Database.QueryAsync<Quiz>("SELECT * FROM QUIZ WHERE SHEETID = ? ORDER BY ID", sheetId);
        }

        public async Task<Quiz> GetAsync(int id)
        {
            return (await _db.Database.QueryAsync<Quiz>("SELECT * FROM QUIZ WHERE ID = ?", id)).FirstOrDefault();
        }

        /// <summary>
        /// The wrong answers (ESITOX 4) the candidate gave with this code in the sheets of the
        /// given groups.
        /// </summary>
        public async Task<List<QuizMin>> GetRipassoErroriDemoAsync(int candidateId, int codeId, Gruppo[] groups)
        {
            // Returning early also avoids building an empty filter, which would end the query in
            // "AND ()".
            if (groups == null || groups.Length == 0)
            {
                return new List<QuizMin>();
            }

            // The order of the arguments must follow the placeholders. The three fixed values come
            // first, then three per group, appended as string.Join enumerates the Select. For
            // example, two groups give 9 arguments and "(...) OR (...)".
            var args = new List<object> { 4, candidateId, codeId };
            var groupFilter = string.Join(" OR ", groups.Select(group =>
            {
                args.Add(group.Idb);
                args.Add(group.Idc);
                args.Add(group.Idg);
                return "(SCHEDA.IDB = ? AND SCHEDA.IDC = ? AND SCHEDA.IDG = ?)";
            }));

            // The aliases match the QuizMin property names, so the mapper fills them.
            return await _db.Database.QueryAsync<QuizMin>("SELECT QUIZ.ID AS Id, QUIZ.ESITOX AS EsitoX, QUIZ.ANSWERINDEX AS AnswerIndex, QUIZ.QUESTIONINDEX AS QuestionIndex FROM QUIZ JOIN SCHEDA ON SCHEDA.ID = QUIZ.SHEETID WHERE QUIZ.ESITOX = ? AND SCHEDA.IDCANDIDATO = ? AND SCHEDA.IDCODICE = ? AND (" + groupFilter + ") ORDER BY QUIZ.ID",
                args.ToArray());
        }
    }
}
