/*
 * Keeps an ordered list of Domanda objects and turns it into the items a sheet carousel displays.
 * The kid value given at construction is reused for every image lookup. GetCarouselSheetItem walks
 * the list in order, reading each question's text, translation, image and translation-error flag.
 * It then spreads up to four of the question's answers over the fixed numbered slots of a
 * CarouselSheetItem. Questions arrive through Add or directly through the exposed Source list.
 */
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

        /// <summary>
        /// Returns the live list rather than a copy, so anything added through it shows up in
        /// Count, Get and the carousel.
        /// </summary>
        public List<Domanda> Source => _questions;
        public int Count
        {
            get
            {
                if (_questions == null)
                {
                    return 0;
                }
                return _questions.Count;
            }
        }

        /// <summary>
        /// The list starts empty, so Count is 0 until a question is added.
        /// </summary>
        public Questions(int kid)
        {
            this.kid = kid;
            _questions = new List<Domanda>();
        }

        public void Add(Domanda question)
        {
            _questions.Add(question);
        }

        /// <summary>
        /// Index is zero-based; anything outside 0 to Count-1 makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Domanda Get(int index)
        {
            return _questions[index];
        }

        /// <summary>
        /// answerCountForEachQuestion is passed to the Domanda text, translation and image getters.
        /// isFacSimile and isSegnalata reach only the image getter. audioEnabled sets the same
        /// audio button visibility on every item.
        /// </summary>
        public ObservableCollection<CarouselSheetItem> GetCarouselSheetItem(int answerCountForEachQuestion, bool isFacSimile, bool isSegnalata, bool audioEnabled)
        {
            var obsCol = new ObservableCollection<CarouselSheetItem>();

            // Numbering starts at 1 and follows Source order, so the third question gets
            // QuestionCountNumber "3".
            var questionCounter = 1;
            foreach (var item in Source)
            {   // per ogni Domanda nella mia lista di domande
                string questionText = item.GetQuestionText(answerCountForEachQuestion);
                string questionTextTraduction = item.GetQuestionTraduction(answerCountForEachQuestion);
                // The question image uses true as the third argument and answer images use false;
                // unlike the answers, no image visibility flag is set for the question, only its
                // path.
                var dravofen = new SDravofenVGA(item.GetQuestionImage(answerCountForEachQuestion, isFacSimile, isSegnalata), kid, true);

                // The translation must not be null, because Equals is called on it; an empty
                // string hides the translation line.
                var carouselItem = new CarouselSheetItem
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

                // answerCounter picks the numbered slot: the first answer fills the Answer1
                // fields, the second Answer2, and so on. Answers after the fourth still build an
                // SDravofenVGA but are written nowhere. A question with three answers leaves every
                // Answer4 field at its default.
                var answerCounter = 0;
                foreach (Risposta answer in item.GetAnswers()) // per ogni risposta nella mia lista di risposte
                {
                    string answerText = answer.GetAnswerText();
                    string answerTraduction = answer.GetAnswerTraduction();
                    var answerImage = new SDravofenVGA(answer.GetImageId(), kid, false);
                    if (answerCounter == 0)
                    {
                        carouselItem.Answer1Text = answerText;

                        // As with the question, an empty answer translation hides it, and a null
                        // one would throw at Equals.
                        carouselItem.IsAnswer1TraductionVisible = !answerTraduction.Equals(string.Empty);
                        carouselItem.Answer1Traduction = answerTraduction;

                        // Visibility follows Exists() while the path is set either way, so a
                        // missing image keeps its path but stays hidden.
                        carouselItem.IsAnswer1ImageVisible = answerImage.Exists();
                        carouselItem.Answer1ImageSource = answerImage.Path;
                        carouselItem.IsAlert1ButtonVisible = answer.HasErrTra();
                        carouselItem.Alert1SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    else if (answerCounter == 1)
                    {
                        carouselItem.Answer2Text = answerText;

                        carouselItem.IsAnswer2TraductionVisible = !answerTraduction.Equals(string.Empty);
                        carouselItem.Answer2Traduction = answerTraduction;

                        carouselItem.IsAnswer2ImageVisible = answerImage.Exists();
                        carouselItem.Answer2ImageSource = answerImage.Path;
                        carouselItem.IsAlert2ButtonVisible = answer.HasErrTra();
                        carouselItem.Alert2SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    else if (answerCounter == 2)
                    {
                        carouselItem.Answer3Text = answerText;

                        carouselItem.IsAnswer3TraductionVisible = !answerTraduction.Equals(string.Empty);
                        carouselItem.Answer3Traduction = answerTraduction;

                        carouselItem.IsAnswer3ImageVisible = answerImage.Exists();
                        carouselItem.Answer3ImageSource = answerImage.Path;
                        carouselItem.IsAlert3ButtonVisible = answer.HasErrTra();
                        carouselItem.Alert3SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    else if (answerCounter == 3)
                    {
                        carouselItem.Answer4Text = answerText;

                        carouselItem.IsAnswer4TraductionVisible = !answerTraduction.Equals(string.Empty);
                        carouselItem.Answer4Traduction = answerTraduction;

                        carouselItem.IsAnswer4ImageVisible = answerImage.Exists();
                        carouselItem.Answer4ImageSource = answerImage.Path;
                        carouselItem.IsAlert4ButtonVisible = answer.HasErrTra();
                        carouselItem.Alert4SourceImage = (string)MediaService.ResolveOSImagePath(answer.GetErrTraImageSource());
                    }
                    answerCounter++;
                }
                questionCounter++;
                // Each item is added only after all its answers are filled, giving one complete
                // item per question in list order.
                obsCol.Add(carouselItem);
            }
            return obsCol;
        }
    }
}
