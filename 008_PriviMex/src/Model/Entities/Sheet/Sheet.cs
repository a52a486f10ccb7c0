using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Data;
using PriviMex.Repository;
using PriviMex.ViewModels;

namespace PriviMex.Model.Entities.Sheet
{
    /// <summary>
    /// A sheet being taken or reviewed: its questions and answers loaded from the database, the
    /// learner's answers, the timer, and the grading that fills the sheet's result and quiz rows.
    /// The quiz mode's AnswerMode picks the answer style: 0 true/false per statement, 1 letters
    /// A-D, 2 numbers 1-3.
    /// </summary>
    public class Sheet
    {
        public const int TrueOrFalseAnswerMode = 0;
        public const int LetterAnswerMode = 1;

        /// <summary>
        /// Same fallback as SheetsService when the quiz mode is not stored.
        /// </summary>
        private const int DefaultMinimumAnswers = 36;
        private const int MaxRepetitions = 4;

        private readonly Scheda _scheda;
        private readonly QuizRepository _quizRepository;
        private readonly DomandaRepository _domandaRepository;
        private readonly RispostaRepository _rispostaRepository;
        private readonly DomandaConErroreRepository _domandaConErroreRepository;
        private readonly RispostaConErroreRepository _rispostaConErroreRepository;
        private readonly MacroModoQuizRepository _macroModoQuizRepository;

        /// <summary>
        /// The quiz rows of each question, in the order of Questions.
        /// </summary>
        private readonly List<List<Quiz>> _quizByQuestion = new List<List<Quiz>>();

        private bool _revision;
        private bool _isDemo;

        public Codice ActiveCode { get; private set; }
        public MacroModoQuiz MacroModoQuiz { get; private set; }
        public Questions Questions { get; private set; }
        public SheetStatus Status { get; } = new SheetStatus();
        public SheetStatistics Statistics { get; private set; } = new SheetStatistics();
        public int ElapsedSeconds { get; private set; }

        public Sheet(Scheda scheda, SDatabase database)
        {
            _scheda = scheda;
            _quizRepository = new QuizRepository(database);
            _domandaRepository = new DomandaRepository(database);
            _rispostaRepository = new RispostaRepository(database);
            _domandaConErroreRepository = new DomandaConErroreRepository(database);
            _rispostaConErroreRepository = new RispostaConErroreRepository(database);
            _macroModoQuizRepository = new MacroModoQuizRepository(database);
        }

        public Scheda GetScheda()
        {
            return _scheda;
        }

        /// <summary>
        /// Loads the questions of the sheet's quiz rows: the text in the sheet's language, the
        /// translation in the code's active language. A sheet shown with its correction gets the
        /// stored outcomes back; otherwise every answer starts empty.
        /// </summary>
        public async Task Init(Codice activeCode, bool showCorrection, bool revision, bool isDemo)
        {
            ActiveCode = activeCode;
            _revision = revision;
            _isDemo = isDemo;
            MacroModoQuiz = await _macroModoQuizRepository.GetAsync(_scheda.IdMacroModoQuiz);
            Questions = new Questions(GetKid());
            _quizByQuestion.Clear();

            var quizList = _scheda.Quiz != null ? _scheda.Quiz.ToList() : await _quizRepository.GetListFromSchedaIdAsync(_scheda.Id);
            var translationLanguage = activeCode.IdLinguaAttiva;

            foreach (var quizOfQuestion in quizList.GroupBy(quiz => quiz.QuestionIndex))
            {
                var question = await _domandaRepository.GetFromLinguaAndListatoAsync(quizOfQuestion.Key, _scheda.Lingua, _scheda.Listato);
                if (question == null)
                {
                    continue;
                }
                var rows = quizOfQuestion.ToList();
                var answers = await _rispostaRepository.GetListFromDomandaAsync(question.IdDomanda, _scheda.Lingua, _scheda.Listato);
                var translated = translationLanguage != _scheda.Lingua
                    ? await _domandaRepository.GetFromLinguaAndListatoAsync(question.IdDomanda, translationLanguage, _scheda.Listato)
                    : null;
                var translatedAnswers = translated != null
                    ? await _rispostaRepository.GetListFromDomandaAsync(question.IdDomanda, translationLanguage, _scheda.Listato)
                    : new List<Risposta>();

                question.IsDoubleMode = IsDoubleMode();
                question.IsLetterMode = IsLetterMode();
                question.Traduction = translated?.Text ?? string.Empty;
                question.DomandeConErrore = await _domandaConErroreRepository.GetFromDomandaAndListatoAsync(question.IdDomanda, _scheda.Listato, translationLanguage);
                question.CreateAnswersList(rows.Count);

                for (int i = 0; i < rows.Count; i++)
                {
                    // A quiz row names its answer by id; a row whose id is not among the answers
                    // takes the answer at its position.
                    var answer = answers.FirstOrDefault(a => a.IdRisposta == rows[i].AnswerIndex) ?? answers.ElementAtOrDefault(i);
                    if (answer == null)
                    {
                        answer = new Risposta { Text = string.Empty, Commento = string.Empty };
                    }
                    answer.Traduction = translatedAnswers.FirstOrDefault(a => a.IdRisposta == answer.IdRisposta)?.Text ?? string.Empty;
                    answer.RisposteConErrore = await _rispostaConErroreRepository.GetFromRispostaAsync(answer.IdRisposta, question.IdDomanda, _scheda.Listato, translationLanguage);
                    question.SetAnswer(answer, i);
                }

                question.Reset();
                if (showCorrection)
                {
                    question.LoadQuestionWhenSheetIsAlreadyDone(rows);
                    question.Corrected = true;
                }

                Questions.Add(question);
                _quizByQuestion.Add(rows);
            }

            if (showCorrection)
            {
                Status.Started = true;
                Status.Finished = true;
                Status.Corrected = true;
                Statistics = new SheetStatistics
                {
                    Wrong = Math.Max(0, _scheda.Errori),
                    Jumped = Math.Max(0, _scheda.Saltate),
                    Right = Math.Max(0, _scheda.TotQuiz - Math.Max(0, _scheda.Errori) - Math.Max(0, _scheda.Saltate))
                };
                ElapsedSeconds = _scheda.Tottime;
            }
        }

        public bool IsDoubleMode()
        {
            return MacroModoQuiz == null || MacroModoQuiz.AnswerMode == TrueOrFalseAnswerMode;
        }

        public bool IsLetterMode()
        {
            return MacroModoQuiz != null && MacroModoQuiz.AnswerMode == LetterAnswerMode;
        }

        /// <summary>
        /// Stores the learner's choice for a question; false when it was already answered or the
        /// sheet is corrected (see Domanda.StoreAnswer).
        /// </summary>
        public bool StoreAnswer(int questionIndex, ERisposta answer, EIndexRisposta index)
        {
            Status.Started = true;
            return Questions.Get(questionIndex).StoreAnswer(answer, index);
        }

        /// <summary>
        /// One second of the sheet's clock.
        /// </summary>
        public void Tick()
        {
            ElapsedSeconds++;
        }

        /// <summary>
        /// Seconds left before the sheet's time limit; -1 when the sheet has no limit.
        /// </summary>
        public int GetRemainingSeconds()
        {
            if (_scheda.MaxTime <= 0)
            {
                return -1;
            }
            return Math.Max(0, _scheda.MaxTime - ElapsedSeconds);
        }

        public bool IsTimeOver()
        {
            return GetRemainingSeconds() == 0;
        }

        /// <summary>
        /// Remaining time on a timed sheet, elapsed time otherwise, as mm:ss.
        /// </summary>
        public string GetTimerText()
        {
            var seconds = _scheda.MaxTime > 0 ? GetRemainingSeconds() : ElapsedSeconds;
            return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }

        /// <summary>
        /// Grades every question and writes the result on the sheet: counts, pass, time, date,
        /// one more run, and the outcome of each quiz row (3 right, 4 wrong, 1 none).
        /// </summary>
        public void Correct()
        {
            var statistics = new SheetStatistics();
            var quizList = new List<Quiz>();

            for (int q = 0; q < Questions.Count; q++)
            {
                var question = Questions.Get(q);
                question.Correct();
                statistics.Right += question.RightAnswersCount;
                statistics.Wrong += question.WrongAnswersCount;
                statistics.Jumped += question.JumpedAnswersCount;

                var rows = _quizByQuestion[q];
                for (int i = 0; i < rows.Count; i++)
                {
                    rows[i].EsitoX = question.MakeResultForDravofen(i);
                    if (rows[i].SheetId == 0 && !_revision)
                    {
                        rows[i].SheetId = _scheda.Id;
                    }
                    quizList.Add(rows[i]);
                }
            }

            Statistics = statistics;
            Status.Finished = true;
            Status.Corrected = true;

            _scheda.TotQuiz = statistics.Right + statistics.Wrong + statistics.Jumped;
            _scheda.Errori = statistics.Wrong;
            _scheda.Saltate = statistics.Jumped;
            _scheda.Idoneo = statistics.Right >= GetMinimumAnswersNumberToPass() ? 1 : 0;
            _scheda.Tottime = ElapsedSeconds;
            _scheda.Data = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            _scheda.Fatta = 1;
            _scheda.Count += 1;
            _scheda.SetQuiz(quizList);
        }

        public int GetMinimumAnswersNumberToPass()
        {
            return MacroModoQuiz?.MinimumAnswers ?? DefaultMinimumAnswers;
        }

        public SheetReview MakeReview()
        {
            var review = new SheetReview(Statistics);
            review.Make(_scheda.TotQuiz, GetMinimumAnswersNumberToPass(), IsFacSimile());
            return review;
        }

        /// <summary>
        /// The graded questions with a wrong or skipped answer, as the review lists them.
        /// </summary>
        public List<WrongQuestionItem> GetWrongQuestionsForReview()
        {
            return Questions.Source
                .Where(question => question.HasErrors() || question.NeedAnswer())
                .Select(question => question.MakeQuestionForReview(IsFacSimile(), IsSegnalata(), GetKid()))
                .ToList();
        }

        /// <summary>
        /// A sheet not yet stored (a generated revision) is inserted when saved; the rest update
        /// their row.
        /// </summary>
        public bool NeedsInsert()
        {
            return _scheda.Id == 0;
        }

        /// <summary>
        /// A demo learner's generated revision is not stored: only its quiz outcomes are.
        /// </summary>
        public bool IsRipassoDemo()
        {
            return _revision && _isDemo;
        }

        public bool IsRipassoErroriGenerata()
        {
            return _revision;
        }

        public bool NeedsRightToLeftText()
        {
            return ActiveCode != null && ActiveCode.GetActiveLanguage() == ELingua.ARABO;
        }

        public int GetKid()
        {
            return ActiveCode?.Listato?.Kid ?? 0;
        }

        public bool IsFacSimile() => _scheda.IsFacSimile();
        public bool IsArgomento() => _scheda.IsArgomento();
        public bool IsSegnalata() => _scheda.IsSegnalata();
        public bool IsRipasso() => _scheda.IsRipasso();
        public bool IsVisione() => _scheda.IsVisione();
        public bool IsDone() => _scheda.IsDone();
        public bool IsIdoneo() => _scheda.Idoneo > 0;

        public int GetErrorAndJumpedSum()
        {
            return Math.Max(0, _scheda.Errori) + Math.Max(0, _scheda.Saltate);
        }

        /// <summary>
        /// Same rule as SheetItem.CanRepeat: a sheet done four times cannot be taken again.
        /// </summary>
        public bool CanRepeat()
        {
            return !(_scheda.Fatta > 0 && _scheda.Count >= MaxRepetitions);
        }
    }
}
