using PriviMex.Model.Entities.Media;
using PriviMex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PriviMex.Model.Entities.Sheet
{
    //classe che incapsula la lista di domande, offre ulteriore funzionalità
    public class Questions
    {
        private List<Domanda> _questions;
        /// <summary>
        /// Passed unchanged to every SDravofenVGA built for question and answer images.
        /// </summary>
        private readonly int kid;

        public List<Domanda> Source => _questions;
        public int Count
        {
            get
            {
                // _questions is set in the constructor, so this branch only matters if a subclass
                // or reflection clears it.
                if (_questions == null)
                {
                    return 0;
                }
                return _questions.Count;
            }
        }

        public Questions(int kid)
        {
            this.kid = kid;
            _questions = new List<Domanda>();
        }

        public void Add(Domanda question)
        {
            _questions.Add(question);
        }

        public Domanda Get(int index)
        {
            return _questions[index];
        }

        /// <summary>
        /// Builds one carousel item per question, in list order, numbered from 1. Each item holds
        /// at most four answers; any past the fourth are read but never shown.
        /// </summary>
        public ObservableCollection<CarouselSheetItem> GetCarouselSheetItem(int answerCountForEachQuestion, bool isFacSimile, bool isSegnalata, bool audioEnabled)
        {
            var obsCol = new ObservableCollection<CarouselSheetItem>();

            var questionCounter = 1;
            foreach (var item in Source)
            {   // per ogni Domanda nella mia lista di domande
                string questionText = item.GetQuestionText(answerCountForEachQuestion);
                // The translation must not be null, because Equals is called on it below; an empty
                // string hides the translation row.
                string questionTextTraduction = item.GetQuestionTraduction(answerCountForEachQuestion);
                // Question images depend on the answer count and on whether the sheet is a
                // fac-simile or a reported sheet; the third argument is true here and false for
                // answer images.
                var dravofen = new SDravofenVGA(item.GetQuestionImage(answerCountForEachQuestion, isFacSimile, isSegnalata), kid, true);

                var acsi = new CarouselSheetItem
                {
                    QuestionCountNumber = questionCounter.ToString(),
                    QuestionText = questionText,
                    QuestionTextTraduction = questionTextTraduction,
                    IsQuestionTextTraductionVisible = !questionTextTraduction.Equals(String.Empty),
                    Image = dravofen.Path,
                    IsAudioButtonVisible = audioEnabled,
                    IsQuestionAlertButtonVisible = item.HasErrTra(),
                    AlertQuestionSourceImage = (string)MediaService.ResolveOSImagePath(item.GetQuestionErrTraImageSource())
                };

                var answerCounter = 0;
                // answerCounter selects which of the four slots receives the answer, so the order
                // of GetAnswers fixes what appears as answer 1 to 4.
                foreach (Risposta answer in item.GetAnswers()) // per ogni risposta nella mia lista di risposte
                {
                    string answerText = answer.GetAnswerText();
                    string answerTraduction = answer.GetAnswerTraduction();
                    var ssida = new SDravofenVGA(answer.GetImageId(), kid, false);
                    if (answerCounter == 0)
                    {
                        acsi.Answer1Text = answerText;

                        acsi.IsAnswer1TraductionVisible = !answerTraduction.Equals(string.Empty);
                        acsi.Answer1Traduction = answerTraduction;

                        // The answer image is shown only when its file exists, while the path is
                        // set in every case.
                        acsi.IsAnswer1ImageVisible = ssida.Exists();
                        acsi.Answer1ImageSource = ssida.Path;
                        acsi.IsAlert1ButtonVisible = answer.HasErrTra();
                        acsi.Alert1SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    else if (answerCounter == 1)
                    {
                        acsi.Answer2Text = answerText;

                        acsi.IsAnswer2TraductionVisible = !answerTraduction.Equals(string.Empty);
                        acsi.Answer2Traduction = answerTraduction;

                        acsi.IsAnswer2ImageVisible = ssida.Exists();
                        acsi.Answer2ImageSource = ssida.Path;
                        acsi.IsAlert2ButtonVisible = answer.HasErrTra();
                        acsi.Alert2SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    else if (answerCounter == 2)
                    {
                        acsi.Answer3Text = answerText;

                        acsi.IsAnswer3TraductionVisible = !answerTraduction.Equals(string.Empty);
                        acsi.Answer3Traduction = answerTraduction;

                        acsi.IsAnswer3ImageVisible = ssida.Exists();
                        acsi.Answer3ImageSource = ssida.Path;
                        acsi.IsAlert3ButtonVisible = answer.HasErrTra();
                        acsi.Alert3SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    else if (answerCounter == 3)
                    {
                        acsi.Answer4Text = answerText;

                        acsi.IsAnswer4TraductionVisible = !answerTraduction.Equals(string.Empty);
                        acsi.Answer4Traduction = answerTraduction;

                        acsi.IsAnswer4ImageVisible = ssida.Exists();
                        acsi.Answer4ImageSource = ssida.Path;
                        acsi.IsAlert4ButtonVisible = answer.HasErrTra();
                        acsi.Alert4SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    answerCounter++;
                }
                // Numbering increases for every question, including those with fewer answers, so
                // displayed numbers always match list positions plus one.
                questionCounter++;
                obsCol.Add(acsi);
            }
            return obsCol;
        }
    }
}
