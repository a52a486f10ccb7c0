/*
 * Runs one sheet while it is being taken and after it has been graded: it keeps the carousel
 * items, the answer colours, the completion share, the clock and the comment strip in step with
 * the Sheet it wraps. Answers go to the Sheet first, then the colours and the completion share of
 * the carousel items are rebuilt from the question's state. A one-second timer advances the sheet
 * while the page is shown, and grades the sheet when its time runs out. Grading runs through
 * CorrectSheet: it grades, recolours every question, saves locally and then remotely, updates the
 * book and the badges, and finally opens SheetReviewViewModel. IsBusy guards the commands that
 * navigate or load, so a repeated tap does not start them twice.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PriviMex.Dependencies;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using PriviMex.Model.Entities.Media;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// A sheet being taken: the carousel of its questions, the answers given, the clock, moving
    /// between questions, the manual, the translation and its error notes, the question audio, and
    /// the correction, which saves the result locally and on the server and opens the review.
    /// </summary>
    public class SheetViewModel : BaseViewModel
    {
        private const string AlertTitle = "Attenzione";
        private const string CorrectionTitle = "Correzione";
        private const string CorrectQuestionText = "Vuoi correggere la scheda?";
        private const string UnansweredQuestionsText = "Ci sono {0} domande senza risposta, saranno contate come errori. Vuoi correggere la scheda?";
        private const string LeaveQuestionText = "Vuoi abbandonare la scheda? Le risposte date non saranno salvate.";
        private const string TimeOverText = "Il tempo a disposizione è terminato, la scheda viene corretta.";
        private const string SaveErrorText = "Non è stato possibile salvare la scheda.";
        private const string AudioErrorText = "L'audio di questa domanda non è disponibile.";
        private const string ErrTraErrorText = "La nota di traduzione non è disponibile.";
        private const string YesText = "Sì";
        private const string NoText = "No";
        private const string CloseText = "Chiudi";
        private const string RevisionTitle = "Ripasso errori";
        private const string SheetTitle = "Scheda ";

        private readonly Sheet _sheet;
        private readonly int _answersCount;
        /// <summary>
        /// True when the active code's language differs from the sheet's language; only then can
        /// the translations be toggled.
        /// </summary>
        private readonly bool _isBilingue;
        private bool _showTraduction = true;
        /// <summary>
        /// Cleared to stop the clock, which happens on its next tick; set only by StartTimer.
        /// </summary>
        private bool _timerRunning;
        /// <summary>
        /// Each start increments this counter, so a tick scheduled by an earlier start can tell
        /// that it is stale.
        /// </summary>
        private int _timerGeneration;
        /// <summary>
        /// Set by SaveSheet when a badge is completed, handed to the review, then cleared.
        /// </summary>
        private Badge _earnedBadge;

        private ObservableCollection<SheetCarouselItem> _sheetItemsList;
        private int _questionFocused;
        private bool _uiTouchEnabled = true;
        private double _percentageCompletion;
        private string _timerText;
        private bool _isTimerVisible;
        private bool _isCorrected;
        /// <summary>
        /// Selects which answer or statement the comment strip remarks on, for a graded question.
        /// </summary>
        private EIndexRisposta _commentIndex;
        private string _commentText;
        private string _commentImageSource;
        private bool _isCommentVisible;
        private bool _isCommentImageVisible;

        private ICommand _answerCommand;
        private ICommand _nextCommand;
        private ICommand _previousCommand;
        private ICommand _exitCommand;
        private ICommand _leaveCommand;
        private ICommand _getManualCommand;
        private ICommand _switchLanguageCommand;
        private ICommand _audioCommand;
        private ICommand _showRemarksCommand;
        private ICommand _popUpAlertTextCommand;
        private ICommand _popUpImageCommand;
        private ICommand _popUpAnswerImageCommand;
        private ICommand _popUpCommentImageCommand;

        public SheetViewModel(Sheet sheet)
        {
            _sheet = sheet;
            var scheda = sheet.GetScheda();
            // A generated error-review sheet takes a fixed title; any other sheet joins the title
            // text with its group name and group number.
            Title = sheet.IsRipassoErroriGenerata() ? RevisionTitle : SheetTitle + scheda.NomeGruppo + scheda.NumGruppo;

            // A question has one quiz row per answer or statement, so the first question tells
            // the layout: one statement, three statements, or three or four choices.
            _answersCount = sheet.Questions.Count > 0 ? sheet.Questions.Get(0).GetAnswers().Length : (sheet.MacroModoQuiz?.AnswersCount ?? 1);
            _isBilingue = sheet.ActiveCode.IdLinguaAttiva != scheda.Lingua;

            // A sheet opened already graded starts with its clock hidden and its comments
            // available.
            _isCorrected = sheet.Status.Corrected;
            _isTimerVisible = !_isCorrected;
            // The text is taken from the stored sheet, so a reopened sheet shows its elapsed time
            // before the first tick.
            _timerText = sheet.GetTimerText();

            // The items are built before the completion share and the comment, because the same
            // question list feeds all three; _isCorrected is set earlier, so UpdateComment knows
            // whether to show anything.
            _sheetItemsList = MakeSheetItems();
            UpdatePercentageCompletion();
            UpdateComment();
        }

        public Sheet Sheet => _sheet;

        public int AnswersCount => _answersCount;

        public bool IsBilingue => _isBilingue;

        public ObservableCollection<SheetCarouselItem> SheetItemsList
        {
            get => _sheetItemsList;
            private set => SetProperty(ref _sheetItemsList, value, nameof(SheetItemsList));
        }

        /// <summary>
        /// The question shown, kept in step with the carousel's position.
        /// </summary>
        public int QuestionFocused
        {
            get => _questionFocused;
            set
            {
                // SetProperty returns true only on a real change, so setting the same index again
                // keeps a remark the user has chosen.
                if (SetProperty(ref _questionFocused, value, nameof(QuestionFocused)))
                {
                    // Moving to another question resets the remark to that question's first wrong
                    // statement.
                    _commentIndex = FirstRemarkIndex();
                    UpdateComment();
                }
            }
        }

        public bool UITouchEnabled
        {
            get => _uiTouchEnabled;
            set => SetProperty(ref _uiTouchEnabled, value, nameof(UITouchEnabled));
        }

        /// <summary>
        /// Share of the answers given, from 0 to 1.
        /// </summary>
        public double PercentageCompletion
        {
            get => _percentageCompletion;
            private set => SetProperty(ref _percentageCompletion, value, nameof(PercentageCompletion));
        }

        public string TimerText
        {
            get => _timerText;
            private set => SetProperty(ref _timerText, value, nameof(TimerText));
        }

        public bool IsTimerVisible
        {
            get => _isTimerVisible;
            private set => SetProperty(ref _isTimerVisible, value, nameof(IsTimerVisible));
        }

        public bool IsCorrected
        {
            get => _isCorrected;
            private set => SetProperty(ref _isCorrected, value, nameof(IsCorrected));
        }

        public string CommentText
        {
            get => _commentText;
            private set => SetProperty(ref _commentText, value, nameof(CommentText));
        }

        public string CommentImageSource
        {
            get => _commentImageSource;
            private set => SetProperty(ref _commentImageSource, value, nameof(CommentImageSource));
        }

        public bool IsCommentVisible
        {
            get => _isCommentVisible;
            private set => SetProperty(ref _isCommentVisible, value, nameof(IsCommentVisible));
        }

        public bool IsCommentImageVisible
        {
            get => _isCommentImageVisible;
            private set => SetProperty(ref _isCommentImageVisible, value, nameof(IsCommentImageVisible));
        }

        public ICommand AnswerCommand => _answerCommand ?? (_answerCommand = new Command<AnswerWithIndex>(Answer));

        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new Command(() => Jump(1)));

        public ICommand PreviousCommand => _previousCommand ?? (_previousCommand = new Command(() => Jump(-1)));

        /// <summary>
        /// The footer's check: it corrects an open sheet after asking, and leaves a corrected one.
        /// </summary>
        public ICommand ExitCommand => _exitCommand ?? (_exitCommand = new Command(async () => await ExecuteExitCommand()));

        /// <summary>
        /// Back: an open sheet that has answers is left only after asking.
        /// </summary>
        public ICommand LeaveCommand => _leaveCommand ?? (_leaveCommand = new Command(async () => await ExecuteLeaveCommand()));

        public ICommand GetManualCommand => _getManualCommand ?? (_getManualCommand = new Command(async () => await ExecuteGetManualCommand()));

        public ICommand SwitchLanguageCommand => _switchLanguageCommand ?? (_switchLanguageCommand = new Command(SwitchLanguage));

        public ICommand AudioCommand => _audioCommand ?? (_audioCommand = new Command(async () => await ExecuteAudioCommand()));

        public ICommand ShowRemarksCommand => _showRemarksCommand ?? (_showRemarksCommand = new Command<EIndexRisposta>(ShowRemarks));

        public ICommand PopUpAlertTextCommand => _popUpAlertTextCommand ?? (_popUpAlertTextCommand = new Command<ErrTra>(async errTra => await ExecutePopUpAlertTextCommand(errTra)));

        public ICommand PopUpImageCommand => _popUpImageCommand ?? (_popUpImageCommand = new Command(async () => await PopUpImage(CurrentItem?.Image)));

        public ICommand PopUpAnswerImageCommand => _popUpAnswerImageCommand ?? (_popUpAnswerImageCommand = new Command<EIndexRisposta>(async index => await PopUpImage(GetAnswerImageSource(index))));

        public ICommand PopUpCommentImageCommand => _popUpCommentImageCommand ?? (_popUpCommentImageCommand = new Command(async () => await PopUpImage(CommentImageSource)));

        /// <summary>
        /// Both accessors return null when the index is outside the list, so commands on an empty
        /// sheet do nothing.
        /// </summary>
        private SheetCarouselItem CurrentItem => QuestionFocused >= 0 && QuestionFocused < SheetItemsList.Count ? SheetItemsList[QuestionFocused] : null;

        private Domanda CurrentQuestion => QuestionFocused >= 0 && QuestionFocused < _sheet.Questions.Count ? _sheet.Questions.Get(QuestionFocused) : null;

        public void SetTouchEnabled(bool enabled)
        {
            UITouchEnabled = enabled;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The clock runs only while the page is shown; StartTimer ignores a second start and a
            // graded sheet.
            StartTimer();
        }

        public override void OnDisappearing()
        {
            _timerRunning = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Stores the answer of the question shown; once the question has all its answers the
        /// next question is shown. A corrected sheet takes no answers: a statement's button shows
        /// its remark instead.
        /// </summary>
        private void Answer(AnswerWithIndex answer)
        {
            if (IsCorrected)
            {
                ShowRemarks(answer.Index);
                return;
            }

            int index = QuestionFocused;
            // The Sheet is updated first, because the colours and the completion share are then
            // rebuilt from it.
            _sheet.StoreAnswer(index, answer.Answer, answer.Index);
            UpdateColors(index);
            UpdatePercentageCompletion();

            // Moves on only once the question needs no further answer and is not the last one. A
            // question with three statements stays shown until all three have an answer.
            if (!_sheet.Questions.Get(index).NeedAnswer() && index < _sheet.Questions.Count - 1)
            {
                QuestionFocused = index + 1;
            }
        }

        /// <summary>
        /// Moves by the given step, leaving the question shown without an answer; it stops at the
        /// first and the last question.
        /// </summary>
        private void Jump(int step)
        {
            // On question 30 of 30, Next computes index 30, which is out of range, so nothing
            // happens.
            int position = QuestionFocused + step;
            if (position >= 0 && position < _sheet.Questions.Count)
            {
                QuestionFocused = position;
            }
        }

        private async Task ExecuteExitCommand()
        {
            if (IsBusy)
            {
                return;
            }

            if (IsCorrected)
            {
                await Navigation.PopAsync();
                return;
            }

            // Questions still needing an answer are counted and their number goes into the
            // message, so with 3 left the dialog names 3.
            int unanswered = _sheet.Questions.Source.Count(question => question.NeedAnswer());
            string question = unanswered > 0 ? string.Format(UnansweredQuestionsText, unanswered) : CorrectQuestionText;
            // DisplayAlert returns true for the first button, so grading happens only on "Sì".
            if (await Application.Current.MainPage.DisplayAlert(CorrectionTitle, question, YesText, NoText))
            {
                await CorrectSheet();
            }
        }

        private async Task ExecuteLeaveCommand()
        {
            if (IsBusy)
            {
                return;
            }

            // The dialog appears only for an ungraded sheet that has been started; a fresh or
            // graded sheet is left at once.
            if (!IsCorrected && _sheet.Status.Started
                && !await Application.Current.MainPage.DisplayAlert(AlertTitle, LeaveQuestionText, YesText, NoText))
            {
                return;
            }

            // The clock is stopped before the pop, so no tick can grade a sheet the user has left.
            _timerRunning = false;
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Grades the sheet, shows the correction, stores the result (locally, then on the server),
        /// updates the sheet lists and the badges, and opens the review.
        /// </summary>
        public async Task CorrectSheet()
        {
            try
            {
                IsBusy = true;
                // Stopped first, so a tick that comes during grading cannot start a second
                // correction.
                _timerRunning = false;

                // Graded before IsCorrected is set, so the colours and the comment below are built
                // from the graded questions.
                _sheet.Correct();
                IsTimerVisible = false;
                IsCorrected = true;
                for (int i = 0; i < _sheet.Questions.Count; i++)
                {
                    UpdateColors(i);
                }
                _commentIndex = FirstRemarkIndex();
                UpdateComment();

                await SaveSheet();
            }
            catch (Exception)
            {
                // Any failure, in grading or in saving, shows the same save message. The review
                // still opens afterwards, outside the busy state.
                DisplayErrorAlert(SaveErrorText);
            }
            finally
            {
                IsBusy = false;
            }

            await OpenReview();
        }

        private async Task SaveSheet()
        {
            var scheda = _sheet.GetScheda();

            // The local save comes first; if the remote save throws, the local result remains,
            // while the book update and the badges are skipped.
            await SheetsService.SaveSchedaLocal(scheda, _sheet.NeedsInsert(), _sheet.IsRipassoDemo());
            await SheetsService.SaveSchedaRemote(scheda);

            // A generated error-review sheet does not update the book's sheet lists.
            if (!_sheet.IsRipassoErroriGenerata())
            {
                App.BookInfo.UpdateSheet(scheda);
            }

            var badgeService = new BadgeService(App.Database);
            // Without badges, the sheet count is still updated, and no badge is handed on.
            if (App.Candidate.HasBadge())
            {
                _earnedBadge = await badgeService.UpdateBadgeAndReturnIfCompleted(_sheet);
            }
            else
            {
                await badgeService.UpdateSheetCountWhenBadgesAreDisabled(_sheet);
            }
        }

        public async Task OpenReview()
        {
            var reviewViewModel = new SheetReviewViewModel(Navigation, _sheet, _earnedBadge);
            // Load is awaited so the topic chart is filled before the page is bound to the view
            // model.
            await reviewViewModel.Load();
            // Cleared after being handed to the review, so a later call of OpenReview does not
            // announce the badge again.
            _earnedBadge = null;
            await Navigation.PushAsync(new SheetReviewPage(_sheet, reviewViewModel));
        }

        /// <summary>
        /// The manual page of the question shown; fac-simile sheets have no manual, like the exam.
        /// </summary>
        private async Task ExecuteGetManualCommand()
        {
            // The question is read before the busy check, so the manual is the one for the
            // question shown at the tap.
            var question = CurrentQuestion;
            if (IsBusy || _sheet.IsFacSimile() || question == null)
            {
                return;
            }

            try
            {
                IsBusy = true;
                var scheda = _sheet.GetScheda();
                Manual manual = await SheetsService.GetManual(scheda.IdsLw, scheda.IdsHw, scheda.Id, _sheet.GetKid(), question.IdDomanda, _sheet.ActiveCode.GetActiveLanguage());
                await Navigation.PushAsync(new ManualPage(manual));
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Shows or hides the translations, on a sheet whose learner reads another language.
        /// </summary>
        private void SwitchLanguage()
        {
            if (!_isBilingue)
            {
                return;
            }

            _showTraduction = !_showTraduction;
            // Rebuilding the whole list raises the change of SheetItemsList. MakeSheetItems sets
            // the colours again, so answers and grading stay visible; QuestionFocused is left
            // unchanged.
            SheetItemsList = MakeSheetItems();
        }

        /// <summary>
        /// Plays the reading of the question shown, fetched from the server.
        /// </summary>
        private async Task ExecuteAudioCommand()
        {
            var question = CurrentQuestion;
            if (question == null)
            {
                return;
            }

            try
            {
                string audio = await SheetsService.GetAudio(_sheet.GetKid(), question, _sheet.ActiveCode.IdLinguaAttiva);
                // The string returned by the service is passed straight to the platform's IAudio
                // player. A failure to fetch it, or to play it, shows the audio message.
                DependencyService.Get<IAudio>().Play(audio);
            }
            catch (Exception)
            {
                DisplayErrorAlert(AudioErrorText);
            }
        }

        private void ShowRemarks(EIndexRisposta index)
        {
            if (!IsCorrected)
            {
                return;
            }

            // A statement chosen here overrides the first wrong one until another question is
            // shown.
            _commentIndex = index;
            UpdateComment();
        }

        /// <summary>
        /// The note on the translation of the question (or of one of its answers).
        /// </summary>
        private async Task ExecutePopUpAlertTextCommand(ErrTra errTra)
        {
            var question = CurrentQuestion;
            if (question == null)
            {
                return;
            }

            ErroreQuiz erroreQuiz;
            try
            {
                int errorId = question.GetErrTraId(errTra.ErrorType, errTra.Index);
                erroreQuiz = SheetsService.GetErrTra(errTra.ErrorType, errTra.Index, errorId, _sheet.GetKid(), _sheet.ActiveCode.IdLinguaAttiva);
            }
            catch (Exception)
            {
                DisplayErrorAlert(ErrTraErrorText);
                return;
            }

            // The body is followed by the translation and the correct translation, each after a
            // blank line; empty parts are left out.
            string text = erroreQuiz.Corpo;
            if (!string.IsNullOrEmpty(erroreQuiz.Traduzione))
            {
                text += "\n\n" + erroreQuiz.Traduzione;
            }
            if (!string.IsNullOrEmpty(erroreQuiz.TraduzioneOk))
            {
                text += "\n\n" + erroreQuiz.TraduzioneOk;
            }
            await Application.Current.MainPage.DisplayAlert(erroreQuiz.Titolo, text, CloseText);
        }

        private async Task PopUpImage(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return;
            }
            await PushPopupOverNavigationStack(new ImagePopupPage(source));
        }

        private string GetAnswerImageSource(EIndexRisposta index)
        {
            var item = CurrentItem;
            switch (index)
            {
                case EIndexRisposta.N1: return item?.Answer1ImageSource;
                case EIndexRisposta.N2: return item?.Answer2ImageSource;
                case EIndexRisposta.N3: return item?.Answer3ImageSource;
                // The default case covers the fourth answer and any other index.
                default: return item?.Answer4ImageSource;
            }
        }

        /// <summary>
        /// Counts a question with statements by the share of its statements answered.
        /// </summary>
        private void UpdatePercentageCompletion()
        {
            int count = _sheet.Questions.Count;
            if (count == 0)
            {
                PercentageCompletion = 0;
                return;
            }

            double answered = 0;
            foreach (var question in _sheet.Questions.Source)
            {
                if (question.IsDoubleMode)
                {
                    // The cast keeps the division fractional; in integer arithmetic 2 / 3 would be
                    // 0. A question of three statements whose GetRemainingAnswersCount is 2 adds
                    // 2/3, so with six other questions answered out of ten, the share is (6 + 2/3)
                    // / 10, about 0.67.
                    answered += (double)question.GetRemainingAnswersCount() / question.GetAnswers().Length;
                }
                else if (!question.NeedAnswer())
                {
                    answered += 1;
                }
            }
            PercentageCompletion = answered / count;
        }

        private void StartTimer()
        {
            if (_timerRunning || IsCorrected)
            {
                return;
            }

            // A timer stopped and started again before its next tick must not keep ticking beside
            // the new one.
            _timerRunning = true;
            // If the clock is stopped and started again within one second, the old callback holds
            // generation 1 while the field holds 2. It therefore returns false and stops, and only
            // the new timer keeps ticking.
            int generation = ++_timerGeneration;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!_timerRunning || generation != _timerGeneration)
                {
                    return false;
                }

                _sheet.Tick();
                TimerText = _sheet.GetTimerText();
                if (_sheet.IsTimeOver())
                {
                    _timerRunning = false;
                    // The correction is queued rather than awaited, because the callback must
                    // return its bool at once; returning false ends this timer.
                    Device.BeginInvokeOnMainThread(async () => await CorrectWhenTimeIsOver());
                    return false;
                }
                return true;
            });
        }

        private async Task CorrectWhenTimeIsOver()
        {
            await Application.Current.MainPage.DisplayAlert(AlertTitle, TimeOverText, CloseText);
            await CorrectSheet();
        }

        private ObservableCollection<SheetCarouselItem> MakeSheetItems()
        {
            // Audio is offered only on double-mode sheets laid out with one statement per
            // question.
            bool audioEnabled = _sheet.IsDoubleMode() && _answersCount == 1;
            var items = new ObservableCollection<SheetCarouselItem>();
            foreach (var source in _sheet.Questions.GetCarouselSheetItem(_answersCount, _sheet.IsFacSimile(), _sheet.IsSegnalata(), audioEnabled))
            {
                var item = new SheetCarouselItem(source);
                if (!_showTraduction)
                {
                    item.IsQuestionTextTraductionVisible = false;
                    item.IsAnswer1TraductionVisible = false;
                    item.IsAnswer2TraductionVisible = false;
                    item.IsAnswer3TraductionVisible = false;
                    item.IsAnswer4TraductionVisible = false;
                }
                items.Add(item);
            }

            // Items and questions are paired by index, so GetCarouselSheetItem must give one item
            // per question, in question order. The colours come from each question's current
            // state, so a rebuilt list keeps its answers and grading.
            for (int i = 0; i < items.Count; i++)
            {
                var colors = new ColorHandler();
                _sheet.Questions.Get(i).BuildColorHandler(ref colors);
                items[i].SetColors(colors);
            }
            return items;
        }

        private void UpdateColors(int index)
        {
            var colors = new ColorHandler();
            _sheet.Questions.Get(index).BuildColorHandler(ref colors);
            SheetItemsList[index].SetColors(colors);
        }

        /// <summary>
        /// On a corrected sheet the comment strip shows the remark of the question shown: for
        /// statements, the first one answered wrong or left, unless another was asked for.
        /// </summary>
        private void UpdateComment()
        {
            var question = CurrentQuestion;
            // A question reloaded without its outcome has nothing to remark.
            if (!IsCorrected || question == null || (!question.IsDoubleMode && question.Esito == null))
            {
                IsCommentVisible = false;
                return;
            }

            // The annotator is built from the remark index chosen, so a different statement gives
            // a different comment text and image.
            var annotator = question.BuildAnnotator(_commentIndex, _sheet.IsFacSimile(), _sheet.IsSegnalata());
            CommentText = annotator.CommentText;
            // An image number of zero or less means no image: the source becomes null and the
            // image is hidden.
            CommentImageSource = annotator.CommentImage > 0 ? new SDravofenVGA(annotator.CommentImage, _sheet.GetKid(), false).Path : null;
            IsCommentImageVisible = annotator.CommentImage > 0;
            // The strip shows only when the annotator gives some text, even if there is an image.
            IsCommentVisible = !string.IsNullOrEmpty(CommentText);
        }

        private EIndexRisposta FirstRemarkIndex()
        {
            var question = CurrentQuestion;
            // Questions with a single choice always use the first index.
            if (!IsCorrected || question == null || !question.IsDoubleMode)
            {
                return EIndexRisposta.N1;
            }

            // The first statement that is not right is chosen: with right, wrong, right, index 1
            // is returned. If every statement is right, the first index is used.
            for (int i = 0; i < question.GetAnswers().Length; i++)
            {
                if (!question.IsAnswerRight(i))
                {
                    return (EIndexRisposta)i;
                }
            }
            return EIndexRisposta.N1;
        }
    }
}
