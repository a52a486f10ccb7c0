/*
 * Writes and reads quiz-mode rows of MACROMODOQUIZ by id. Insert and Get run on the connection the
 * caller passes, so they take part in whatever transaction it holds, while GetAsync goes through
 * SDatabase's async connection.
 */
using PriviMex.Data;
using PriviMex.Model.Entities;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Repository
{
    public class MacroModoQuizRepository
    {
        private SDatabase _db;
        public MacroModoQuizRepository(SDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// The id is the server's, so a mode downloaded again replaces the stored one.
        /// </summary>
        public void Insert(MacroModoQuiz macroModoQuiz, SQLiteConnection tran)
        {
            // Values follow the column list one to one, so a new column needs a name here and an
            // argument in the same position.
            tran.Execute("INSERT OR REPLACE INTO MACROMODOQUIZ(ID, ANSWERMODE, ANSWERSUBMODE, QUIZCOUNT, ANSWERSCOUNT, MINIMUMANSWERS, MAXIMUMTIME) VALUES(?, ?, ?, ?, ?, ?, ?)",
                macroModoQuiz.Id, macroModoQuiz.AnswerMode, macroModoQuiz.AnswerSubMode, macroModoQuiz.QuizCount, macroModoQuiz.AnswersCount, macroModoQuiz.MinimumAnswers, macroModoQuiz.MaximumTime);
        }

        /// <summary>
        /// Null when the mode is not stored.
        /// </summary>
        public MacroModoQuiz Get(int id, SQLiteConnection tran)
        {
            return tran.Query<MacroModoQuiz>("SELECT * FROM MACROMODOQUIZ WHERE ID = ?", id).FirstOrDefault();
        }

        public async Task<MacroModoQuiz> GetAsync(int id)
        {
            // FirstOrDefault gives null for an unknown id.
            return (await _db.Database.QueryAsync<MacroModoQuiz>("SELECT * FROM MACROMODOQUIZ WHERE ID = ?", id)).FirstOrDefault();
        }
    }
}
