/*
 * Models one quiz question: it is stored in SQLite (only the members without [Ignore]) and read
 * from JSON through the short names in the JsonProperty attributes. The question works in one of
 * two modes. In single mode one choice among up to four options is kept on the question itself. In
 * double mode each Risposta in Risposte holds its own true/false answer. StoreAnswer records
 * choices until Correct runs once and fills Esito, the comments and the counters; the comment,
 * image, color, review and result getters then read that state. LoadQuestionWhenSheetIsAlreadyDone
 * rebuilds the same state from saved Quiz results instead of calling Correct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Model.Entities.Media;
using SQLite;
using PriviMex.Util;
using PriviMex.ViewModels;
using Xamarin.Forms;


namespace PriviMex.Model.Entities
{
    public class Domanda
    {

        /// <summary>
        /// Local SQLite key, generated on insert; it is separate from IdDomanda, which comes from
        /// the JSON field "qst".
        /// </summary>
        [PrimaryKey, AutoIncrement,]
        public int Id { get; set; }

        /// <summary>
        /// Question id from JSON. GetQuizId returns it, except in double mode with a single answer,
        /// where that answer's IdRisposta is used instead.
        /// </summary>
        [JsonProperty(PropertyName = "qst")]
        public int IdDomanda { get; set; }

        /// <summary>
        /// Has no JsonProperty, so Json.NET binds it by its own name; SQLite stores it as a column.
        /// </summary>
        public int Listato { get; set; }


        /// <summary>
        /// Bound and stored the same way as Listato.
        /// </summary>
        public int Lingua { get; set; }

        /// <summary>
        /// Not stored in SQLite; GetQuestionTraduction returns it unless double mode with one
        /// answer is active.
        /// </summary>
        [Ignore]
        public string Traduction { get; set; }

        /// <summary>
        /// Question text from JSON "d2"; in double mode with one answer, the answer text is shown
        /// in its place.
        /// </summary>
        [JsonProperty(PropertyName = "d2")]
        public string Text { get; set; }

        /// <summary>
        /// Image id of the question. The image-selection methods treat 0 as "no image" and return 0
        /// to hide an image.
        /// </summary>
        [JsonProperty(PropertyName = "rd2")]
        public int ImageId { get; set; }

        /// <summary>
        /// Topic id from JSON "arg", stored as a column.
        /// </summary>
        [JsonProperty(PropertyName = "arg")]
        public int IdArgomento { get; set; }

        /// <summary>
        /// Defaults to 0. The image-selection methods compare it against 0 to decide whether the
        /// question image may be shown when a flag is set.
        /// </summary>
        [JsonProperty(PropertyName = "extra")]
        public int Extra { get; set; } = 0;

        /// <summary>
        /// Not stored in SQLite. The setter is private, so the array comes either from JSON
        /// (Json.NET can use a private setter on a JsonProperty member) or from CreateAnswersList.
        /// Most methods index into it without a null check, so it must be filled before any of them
        /// is called.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "asws")]
        public Risposta[] Risposte { get; private set; }

        /// <summary>
        /// May be null; HasErrTra and GetQuestionErrTraImageSource check for null, but GetErrTraId
        /// reads it directly.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "errtxt")]
        public DomandeConErrore DomandeConErrore { get; set; }



        /* Extra fields */

        [Ignore]
        public ERisposta RispostaData { get; set; }

        /// <summary>
        /// Set once by Correct. After that, StoreAnswer refuses to store, Correct does nothing, and
        /// HasErrors and the color builders switch to result mode.
        /// </summary>
        [Ignore]
        public bool Corrected { get; set; } = false;

        /// <summary>
        /// Single-mode outcome for the whole question: Corretta, Errata or Nessuna. It is set by
        /// CorrectQuestionInSingleMode or LoadQuestionWhenSheetIsAlreadyDone.
        /// </summary>
        [Ignore]
        public ERisposta Esito { get; set; }

        /// <summary>
        /// Sheet comment in the form "No, è la X. comment", where X is the right option; it is
        /// emptied when the answer is right.
        /// </summary>
        [Ignore]
        public string CommentoPerScheda { get; set; }

        /// <summary>
        /// The same comment as CommentoPerScheda without the "No, è la X." prefix; it is used by
        /// the review list.
        /// </summary>
        [Ignore]
        public string CommentoPerCorrezione { get; set; }

        /// <summary>
        /// Comment image of the chosen answer, or of answer 0 when the question was skipped; it is
        /// 0 when the answer is right.
        /// </summary>
        [Ignore]
        public int IdImmagineCommentoPerScheda { get; set; }

        /// <summary>
        /// Right option in the letter or numbered form that IsLetterMode chooses;
        /// BuildAnswerColorSingleMode uses it to mark the right option after a wrong answer.
        /// </summary>
        [Ignore]
        public ERisposta RispostaCorretta { get; set; }

        /// <summary>
        /// Counters only rise inside Correct, which runs once. In single mode exactly one of the
        /// three becomes 1; in double mode they sum one step per answer. Reset does not clear them.
        /// </summary>
        [Ignore]
        public int WrongAnswersCount { get; private set; } = 0;

        [Ignore]
        public int JumpedAnswersCount { get; private set; } = 0;

        [Ignore]
        public int RightAnswersCount { get; private set; } = 0;

        /// <summary>
        /// Text of the chosen answer; it is set only on the wrong or skipped path of single-mode
        /// correction.
        /// </summary>
        [Ignore]
        public string RispostaDataText { get; private set; }

        /// <summary>
        /// Text of the right option; it is set only when a wrong option was actually chosen, not
        /// when the question was skipped.
        /// </summary>
        [Ignore]
        public string RispostaCorrettaText { get; set; }

        /// <summary>
        /// When true, each answer is judged Vero/Falso on its own and RispostaData of the question
        /// is not used for scoring.
        /// </summary>
        [Ignore]
        public bool IsDoubleMode { get; set; }

        /// <summary>
        /// Selects the A/B/C forms over R1/R2/R3. D has no numbered form, so a fourth option is
        /// always D.
        /// </summary>
        [Ignore]
        public bool IsLetterMode { get; set; }


        /// <summary>
        /// aswCount is the number of answers; callers pass Risposte.Length. With one answer in
        /// double mode, that answer's text acts as the question.
        /// </summary>
        public string GetQuestionText(int aswCount)
        {
            if (IsDoubleMode && aswCount == 1)
            {
                return Risposte[0].GetAnswerText();
            }
            else
            {
                return Text;
            }
        }

        /// <summary>
        /// Same rule as GetQuestionText, applied to the translation.
        /// </summary>
        public string GetQuestionTraduction(int aswCount)
        {
            if (IsDoubleMode && aswCount == 1)
            {
                return Risposte[0].GetAnswerTraduction();
            }
            else
            {
                return Traduction;
            }
        }


        /// <summary>
        /// The helper gets one combined flag, true only when both isFacSimile and isSegnalata are
        /// false.
        /// </summary>
        public int GetQuestionImage(int answersCount, bool isFacSimile, bool isSegnalata)
        {
            bool notFacSimileAndSegnalata = !isFacSimile && !isSegnalata;

            if (IsDoubleMode && answersCount == 1)
            {
                return GetQuestionImageDoubleModeWhitSingleAnswer(notFacSimileAndSegnalata);
            }
            else
            {
                return GetQuestionImageOtherType(notFacSimileAndSegnalata);
            }
        }


        /// <summary>
        /// If the answer has no image (id 0): the question image is shown when Extra &lt;= 0;
        /// otherwise it is shown only if the combined flag is true, else nothing. If the answer has
        /// an image and its own Extra &lt;= 0, the answer image is shown. Otherwise the question
        /// image wins when Extra &lt;= 0 and it is non-zero, else the answer image is shown when
        /// the combined flag is true, else 0. Example: ImageId 5, answer image 7, answer Extra 1,
        /// question Extra 0 gives 5. With ImageId 0 and both flags false, it gives 7.
        /// </summary>
        private int GetQuestionImageDoubleModeWhitSingleAnswer(bool notFacSimileAndSegnalata)
        {
            int questionImageId = ImageId;
            int answerImageId = Risposte[0].IdImmagine;
            bool isQuestionPositiva = Extra <= 0;
            bool isQuestionNegativa = Risposte[0].Extra <= 0;


            if (answerImageId == 0)
            {
                if (isQuestionPositiva)
                {
                    return questionImageId;
                }
                else
                {
                    if (notFacSimileAndSegnalata)
                    {
                        return questionImageId;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else if (isQuestionNegativa)
            {
                return answerImageId;
            }
            else
            {
                if (isQuestionNegativa == false)
                {
                    if (isQuestionPositiva && questionImageId != 0)
                    {
                        return questionImageId;
                    }
                    else
                    {
                        if (notFacSimileAndSegnalata)
                        {
                            return answerImageId;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                return 0;
            }
        }


        /// <summary>
        /// The question image is returned unless a flag is set and Extra is non-zero. Here a
        /// negative Extra also hides the image, while the double-mode path tests Extra &lt;= 0.
        /// </summary>
        private int GetQuestionImageOtherType(bool notFacSimileAndSegnalata)
        {
            if (notFacSimileAndSegnalata)
            {
                return ImageId;
            }
            else
            {
                if (Extra != 0)
                {
                    return 0;
                }
                else
                {
                    return ImageId;
                }
            }
        }


        /// <summary>
        /// Corrected is set before scoring, so a second call returns at once and the counters
        /// cannot rise twice.
        /// </summary>
        public void Correct()
        {
            if (Corrected)
            {
                return;
            }
            else
            {
                Corrected = true;
                if (IsDoubleMode)
                {
                    CorrectQuestionInDoubleMode();
                }
                else
                {
                    CorrectQuestionInSingleMode();
                }
            }
        }

        private void CorrectQuestionInSingleMode()
        {

            int answerIndex;

            // Maps the stored choice to an option index: A/R1 to 0, B/R2 to 1, C/R3 to 2, D to 3.
            // Any other value, such as Nessuna, gives 4, which means no option was chosen.
            if (RispostaData.Equals(ERisposta.A) || RispostaData.Equals(ERisposta.R1))
            {
                answerIndex = 0;
            }
            else if (RispostaData.Equals(ERisposta.B) || RispostaData.Equals(ERisposta.R2))
            {
                answerIndex = 1;
            }
            else if (RispostaData.Equals(ERisposta.C) || RispostaData.Equals(ERisposta.R3))
            {
                answerIndex = 2;
            }
            else if (RispostaData.Equals(ERisposta.D))
            {
                answerIndex = 3;
            }
            else
            {
                answerIndex = 4;
            }



            Risposta answer;
            int rispostaEsatta;

            // A chosen index must exist in Risposte. Index 4 borrows answer 0 only for its comment
            // and image, and forces rispostaEsatta to 2 so the flow takes the not-right branch.
            if (answerIndex < 4)
            {
                answer = GetAnswer(answerIndex);
                rispostaEsatta = answer.RispostaEsatta;
            }
            else
            {
                answer = GetAnswer(0);
                rispostaEsatta = 2;
            }


            // RispostaEsatta 1 marks the right option. Example: the choice is B and
            // Risposte[1].RispostaEsatta is 1, so the question and every answer get Esito
            // Corretta.
            if (rispostaEsatta == 1)
            {
                Esito = ERisposta.Corretta;
                CommentoPerScheda = string.Empty;
                IdImmagineCommentoPerScheda = 0;
                RightAnswersCount++;

                foreach (Risposta r in GetAnswers())
                {
                    r.Esito = ERisposta.Corretta;
                }
            }
            else
            {
                int rightAnswerIndex = 0;
                int currentIndex = 0;

                // Skipped: the loop only finds the right option's position and marks every answer
                // Nessuna.
                if (RispostaData.Equals(ERisposta.Nessuna))
                {
                    foreach (Risposta r in GetAnswers())
                    {
                        if (r.RispostaEsatta == 1)
                        {
                            rightAnswerIndex = currentIndex;
                        }

                        r.Esito = ERisposta.Nessuna;
                        currentIndex++;
                    }

                    JumpedAnswersCount++;
                }
                else
                {
                    // Wrong: the right option is marked Errata, and so is the chosen option when
                    // its RispostaEsatta is 2; every other answer is marked Corretta. Example:
                    // right A, chosen C with value 2 leaves A and C Errata, B and D Corretta.
                    // GetEsito later reads these per-answer values.
                    foreach (Risposta r in GetAnswers())
                    {
                        if (r.RispostaEsatta == 1)
                        {
                            rightAnswerIndex = currentIndex;
                            RispostaCorrettaText = r.GetAnswerText();
                        }

                        if (r.RispostaEsatta == 1 || (r.RispostaEsatta == 2 && answerIndex == currentIndex))
                        {
                            r.Esito = ERisposta.Errata;
                        }
                        else
                        {
                            r.Esito = ERisposta.Corretta;
                        }

                        currentIndex++;
                    }

                    WrongAnswersCount++;
                }

                ERisposta asw;

                // Turns the right option's position back into a choice value. A position above 3
                // falls to A whatever IsLetterMode holds.
                switch (rightAnswerIndex)
                {
                    case 0:
                        asw = IsLetterMode ? ERisposta.A : ERisposta.R1;
                        break;
                    case 1:
                        asw = IsLetterMode ? ERisposta.B : ERisposta.R2;
                        break;
                    case 2:
                        asw = IsLetterMode ? ERisposta.C : ERisposta.R3;
                        break;
                    case 3:
                        asw = ERisposta.D;
                        break;
                    default:
                        asw = ERisposta.A;
                        break;
                }

                RispostaCorretta = asw;
                // Errata only when an option was chosen; a skipped question keeps Nessuna, so
                // GetCommentText and GetCommentImage return nothing for it.
                Esito = RispostaData.Equals(ERisposta.Nessuna) ? ERisposta.Nessuna : ERisposta.Errata;
                // asw.Value supplies the right option's label. The comment comes from the chosen
                // answer, or from answer 0 when skipped, and is passed through FirstCharToUpper.
                CommentoPerScheda = "No, è la " + asw.Value + ". " + answer.Commento.FirstCharToUpper();
                CommentoPerCorrezione = answer.Commento.FirstCharToUpper();
                IdImmagineCommentoPerScheda = answer.IdImmagineCommento;
                RispostaDataText = answer.GetAnswerText();
            }
        }

        /// <summary>
        /// Each answer is scored on its own against Vero when RispostaEsatta is 1, otherwise Falso.
        /// A depennato answer counts as right whatever was given. Example: RispostaEsatta 1, 0, 1
        /// with given Vero, Vero, Nessuna yields right, wrong and skipped, so each counter rises by
        /// 1.
        /// </summary>
        private void CorrectQuestionInDoubleMode()
        {
            foreach (Risposta r in Risposte)
            {
                ERisposta correctAnswer = r.RispostaEsatta == 1 ? ERisposta.Vero : ERisposta.Falso;

                r.RispostaCorretta = correctAnswer;

                if (r.RispostaData.Equals(correctAnswer))
                {
                    r.Esito = ERisposta.Corretta;
                    r.CommentoPerScheda = string.Empty;
                    RightAnswersCount++;
                }
                else
                {
                    if (r.IsDepennato())
                    {
                        r.Esito = ERisposta.Corretta;
                        r.CommentoPerScheda = string.Empty;
                        RightAnswersCount++;
                    }
                    else
                    {
                        if (r.RispostaData.Equals(ERisposta.Nessuna))
                        {
                            JumpedAnswersCount++;
                            r.Esito = ERisposta.Nessuna;
                        }
                        else
                        {
                            WrongAnswersCount++;
                            r.Esito = ERisposta.Errata;
                        }
                        // Skipped and wrong answers both get the comment "No, è vero/falso." plus
                        // the answer's comment; right answers get an empty comment.
                        r.CommentoPerScheda = "No, è " + (correctAnswer.Equals(ERisposta.Vero) ? "vero" : "falso") + ". " + r.Commento.FirstCharToUpper();
                    }
                }
            }
        }


        /// <summary>
        /// In single mode, answerIndex is ignored and a comment appears only when the question is
        /// Errata. Double mode lets the indexed answer decide.
        /// </summary>
        public string GetCommentText(int answerIndex)
        {
            if (IsDoubleMode)
            {
                return Risposte[answerIndex].GetCommentText(answerIndex);
            }
            else
            {
                if (Esito.Equals(ERisposta.Errata))
                {
                    return CommentoPerScheda;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same selection as GetCommentText, but returns the comment without the "No, è la" prefix.
        /// </summary>
        public string GetCommentForReview(int answerIndex)
        {
            if (IsDoubleMode)
            {
                return Risposte[answerIndex].GetCommentForReview(answerIndex);
            }
            else
            {
                if (Esito.Equals(ERisposta.Errata))
                {
                    return CommentoPerCorrezione;
                }
                else
                {
                    return string.Empty;
                }
            }
        }



        /// <summary>
        /// Same selection again. Single mode gives 0 unless the question is Errata.
        /// </summary>
        public int GetCommentImage(int answerIndex)
        {
            if (IsDoubleMode)
            {
                return Risposte[answerIndex].GetCommentImage(answerIndex);
            }
            else
            {
                if (Esito.Equals(ERisposta.Errata))
                {
                    return IdImmagineCommentoPerScheda;
                }
                else
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Counts the answers whose own RispostaData is not Nessuna; in this class only the
        /// double-mode path of StoreAnswer writes to those.
        /// </summary>
        public int GetRemainingAnswersCount()
        {
            int asw = 0;
            foreach (Risposta r in Risposte)
            {
                if (!r.RispostaData.Equals(ERisposta.Nessuna))
                {
                    asw++;
                }
            }

            return asw;
        }

        /// <summary>
        /// Returns the question's own array, so changes to its items or slots change this question.
        /// </summary>
        public Risposta[] GetAnswers()
        {
            return Risposte;
        }

        public Risposta GetAnswer(int index)
        {
            return Risposte[index];
        }

        /// <summary>
        /// Fills one slot of the array made by CreateAnswersList; index must be below its length.
        /// </summary>
        public void SetAnswer(Risposta answer, int index)
        {
            Risposte[index] = answer;
        }

        /// <summary>
        /// Replaces any existing answers with an array of empty (null) slots; every slot must be
        /// filled through SetAnswer before other methods read them.
        /// </summary>
        public void CreateAnswersList(int length)
        {
            Risposte = new Risposta[length];
        }

        /// <summary>
        /// index is used only in double mode; single mode checks the question's own choice.
        /// </summary>
        public bool HasNotAnswerStored(int index)
        {
            if (IsDoubleMode)
            {
                return GetAnswer(index).RispostaData.Equals(ERisposta.Nessuna);
            }
            else
            {
                return RispostaData.Equals(ERisposta.Nessuna);
            }
        }

        /// <summary>
        /// Double mode needs an answer while any item is still Nessuna; an empty Risposte array
        /// gives false.
        /// </summary>
        public bool NeedAnswer()
        {
            if (IsDoubleMode)
            {
                foreach (Risposta r in Risposte)
                {
                    if (r.RispostaData.Equals(ERisposta.Nessuna))
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                return RispostaData.Equals(ERisposta.Nessuna);
            }
        }

        /// <summary>
        /// Like HasNotAnswerStored: index is ignored outside double mode.
        /// </summary>
        public bool IsAnswerStoredEqualsTo(int index, ERisposta asw)
        {
            if (IsDoubleMode)
            {
                return GetAnswer(index).RispostaData.Equals(asw);
            }
            else
            {
                return RispostaData.Equals(asw);
            }
        }

        /// <summary>
        /// Reads Esito, so the result is meaningful only after Correct or
        /// LoadQuestionWhenSheetIsAlreadyDone.
        /// </summary>
        public bool IsAnswerRight(int index)
        {
            if (IsDoubleMode)
            {
                return GetAnswer(index).Esito.Equals(ERisposta.Corretta);
            }
            else
            {
                return Esito.Equals(ERisposta.Corretta);
            }
        }

        /// <summary>
        /// Same rules as IsAnswerRight, testing for Errata instead.
        /// </summary>
        public bool IsAnswerWrong(int index)
        {
            if (IsDoubleMode)
            {
                return GetAnswer(index).Esito.Equals(ERisposta.Errata);
            }
            else
            {
                return Esito.Equals(ERisposta.Errata);
            }
        }


        /// <summary>
        /// In double mode, a depennato answer reports Corretta. In single mode, a wrong question
        /// reports each answer's own Esito as set by the wrong branch of correction; otherwise
        /// every index reports the question's Esito.
        /// </summary>
        private ERisposta GetEsito(int index)
        {
            if (IsDoubleMode)
            {
                if (GetAnswer(index).IsDepennato())
                {
                    return ERisposta.Corretta;
                }
                return GetAnswer(index).Esito;
            }
            else
            {
                if (Esito.Equals(ERisposta.Errata))
                {
                    return GetAnswer(index).Esito;
                }
                else
                {
                    return Esito;
                }
            }
        }

        /// <summary>
        /// Maps GetEsito to an int: Corretta to 3, Errata to 4, anything else to 1. Example: single
        /// mode, right A, chosen C gives 4 for indices 0 and 2 and 3 for indices 1 and 3.
        /// </summary>
        public int MakeResultForDravofen(int answerIndex)
        {
            ERisposta esito = GetEsito(answerIndex);

            if (esito.Equals(ERisposta.Corretta))
            {
                return 3;
            }
            else if (esito.Equals(ERisposta.Errata))
            {
                return 4;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// An uncorrected question never reports errors. In double mode, one Errata answer is
        /// enough.
        /// </summary>
        public bool HasErrors()
        {
            if (Corrected == false)
            {
                return false;
            }
            else
            {
                if (IsDoubleMode)
                {
                    foreach (Risposta r in Risposte)
                    {
                        if (r.Esito.Equals(ERisposta.Errata))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return Esito.Equals(ERisposta.Errata);
                }
            }
        }

        /// <summary>
        /// Rebuilds a finished sheet. currentQuiz gives one result per answer by position and must
        /// hold at least Risposte.Length items, or ElementAt throws. Each answer restores itself
        /// first. In single mode, the position (risposta, equal to i) becomes the choice value:
        /// Corretta on the right answer sets both given and right; Errata on the right answer sets
        /// only the right one; Errata on another answer sets the given one; any other result marks
        /// the right one if it applies and resets the given choice to Nessuna.
        /// </summary>
        public void LoadQuestionWhenSheetIsAlreadyDone(List<Quiz> currentQuiz)
        {
            int risposta = 0;

            for (int i = 0; i < Risposte.Length; i++)
            {
                ERisposta asw = currentQuiz.ElementAt(i).GetResult();
                Risposte[i].LoadAnswerWhenSheetIsAlreadyDone(asw, IsDoubleMode);

                if (!IsDoubleMode)
                {
                    if (asw.Equals(ERisposta.Corretta))
                    {
                        if (Risposte[i].IsTheRightAnswer())
                        {
                            switch (risposta)
                            {
                                case 0:
                                    RispostaData = IsLetterMode ? ERisposta.A : ERisposta.R1;
                                    RispostaCorretta = IsLetterMode ? ERisposta.A : ERisposta.R1;
                                    break;
                                case 1:
                                    RispostaData = IsLetterMode ? ERisposta.B : ERisposta.R2;
                                    RispostaCorretta = IsLetterMode ? ERisposta.B : ERisposta.R2;
                                    break;
                                case 2:
                                    RispostaData = IsLetterMode ? ERisposta.C : ERisposta.R3;
                                    RispostaCorretta = IsLetterMode ? ERisposta.C : ERisposta.R3;
                                    break;
                                case 3:
                                    RispostaData = ERisposta.D;
                                    RispostaCorretta = ERisposta.D;
                                    break;
                            }
                        }
                    }
                    else if (asw.Equals(ERisposta.Errata))
                    {
                        if (Risposte[i].IsTheRightAnswer())
                        {
                            switch (risposta)
                            {
                                case 0:
                                    RispostaCorretta = IsLetterMode ? ERisposta.A : ERisposta.R1;
                                    break;
                                case 1:
                                    RispostaCorretta = IsLetterMode ? ERisposta.B : ERisposta.R2;
                                    break;
                                case 2:
                                    RispostaCorretta = IsLetterMode ? ERisposta.C : ERisposta.R3;
                                    break;
                                case 3:
                                    RispostaCorretta = ERisposta.D;
                                    break;
                            }
                        }
                        else
                        {
                            switch (risposta)
                            {
                                case 0:
                                    RispostaData = IsLetterMode ? ERisposta.A : ERisposta.R1;
                                    break;
                                case 1:
                                    RispostaData = IsLetterMode ? ERisposta.B : ERisposta.R2;
                                    break;
                                case 2:
                                    RispostaData = IsLetterMode ? ERisposta.C : ERisposta.R3;
                                    break;
                                case 3:
                                    RispostaData = ERisposta.D;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        if (Risposte[i].IsTheRightAnswer())
                        {
                            switch (risposta)
                            {
                                case 0:
                                    RispostaCorretta = IsLetterMode ? ERisposta.A : ERisposta.R1;
                                    break;
                                case 1:
                                    RispostaCorretta = IsLetterMode ? ERisposta.B : ERisposta.R2;
                                    break;
                                case 2:
                                    RispostaCorretta = IsLetterMode ? ERisposta.C : ERisposta.R3;
                                    break;
                                case 3:
                                    RispostaCorretta = ERisposta.D;
                                    break;
                            }
                        }

                        RispostaData = ERisposta.Nessuna;
                    }

                    // Esito is set only once both values are non-null, and it is recomputed after
                    // each answer, so the value after the last answer stands. Positions above 3
                    // match no case and change nothing.
                    if (RispostaCorretta != null && RispostaData != null)
                    {
                        if (RispostaCorretta.Equals(RispostaData))
                        {
                            Esito = ERisposta.Corretta;
                        }
                        else if (RispostaData.Equals(ERisposta.Nessuna))
                        {
                            Esito = ERisposta.Nessuna;
                        }
                        else
                        {
                            Esito = ERisposta.Errata;
                        }
                    }
                }

                risposta++;
            }
        }


        /// <summary>
        /// A comment image equal to the question image is dropped; for example, 12 and 12 give 0.
        /// </summary>
        public Sheet.QuestionAnnotator BuildAnnotator(EIndexRisposta index, bool isFacSimile, bool isSegnalata)
        {
            int commentImage = GetCommentImage((int)index);
            int questionImage = GetQuestionImage(Risposte.Length, isFacSimile, isSegnalata);

            return new Sheet.QuestionAnnotator
            {
                CommentText = GetCommentText((int)index),
                CommentImage = commentImage == questionImage ? 0 : commentImage
            };
        }



        /// <summary>
        /// All eight slots are reset first, so colors from an earlier question do not carry over
        /// into the handler passed by ref. Slots AnswerN0 and AnswerN1 belong to row N. Single mode
        /// writes only the N1 slots; double mode uses N0 for Falso and N1 for Vero.
        /// </summary>
        public void BuildColorHandler(ref ColorHandler colorHandler)
        {
            colorHandler.Answer10Color = Color.Default;
            colorHandler.Answer11Color = Color.Default;

            colorHandler.Answer20Color = Color.Default;
            colorHandler.Answer21Color = Color.Default;

            colorHandler.Answer30Color = Color.Default;
            colorHandler.Answer31Color = Color.Default;

            colorHandler.Answer40Color = Color.Default;
            colorHandler.Answer41Color = Color.Default;

            if (IsDoubleMode)
            {
                if (Risposte.Length == 1)
                {
                    BuildAnswerColorTrueOrFalse(0, ref colorHandler);
                }
                else
                {
                    BuildAnswerColorTripleTrueOrFalse(ref colorHandler);
                }
            }
            else
            {
                BuildAnswerColorSingleMode(ref colorHandler);
            }
        }

        /// <summary>
        /// Unanswered: every slot stays Default. Before correction, only the chosen option gets
        /// #EFE786. After correction, a right choice gets #0DA03E and the others #8F8F8F. A wrong
        /// choice gets #D20613 and the others #8F8F8F; the right option from RispostaCorretta is
        /// then overwritten with #0DA03E. Example: chose B, right D gives 11 and 31 grey, 21
        /// #D20613, 41 #0DA03E.
        /// </summary>
        private void BuildAnswerColorSingleMode(ref ColorHandler colorHandler)
        {
            if (HasNotAnswerStored(0))
            {
                return;
            }
            else
            {
                if (!Corrected)
                {
                    if (IsAnswerStoredEqualsTo(0, ERisposta.A) || IsAnswerStoredEqualsTo(0, ERisposta.R1))
                    {
                        colorHandler.Answer11Color = Color.FromHex("#EFE786");
                    }
                    else if (IsAnswerStoredEqualsTo(0, ERisposta.B) || IsAnswerStoredEqualsTo(0, ERisposta.R2))
                    {
                        colorHandler.Answer21Color = Color.FromHex("#EFE786");
                    }
                    else if (IsAnswerStoredEqualsTo(0, ERisposta.C) || IsAnswerStoredEqualsTo(0, ERisposta.R3))
                    {
                        colorHandler.Answer31Color = Color.FromHex("#EFE786");
                    }
                    else if (IsAnswerStoredEqualsTo(0, ERisposta.D))
                    {
                        colorHandler.Answer41Color = Color.FromHex("#EFE786");
                    }
                }
                else
                {
                    if (IsAnswerRight(0))
                    {
                        if (IsAnswerStoredEqualsTo(0, ERisposta.A) || IsAnswerStoredEqualsTo(0, ERisposta.R1))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#0DA03E");
                            colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer41Color = Color.FromHex("#8F8F8F");

                        }
                        else if (IsAnswerStoredEqualsTo(0, ERisposta.B) || IsAnswerStoredEqualsTo(0, ERisposta.R2))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer21Color = Color.FromHex("#0DA03E");
                            colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer41Color = Color.FromHex("#8F8F8F");
                        }
                        else if (IsAnswerStoredEqualsTo(0, ERisposta.C) || IsAnswerStoredEqualsTo(0, ERisposta.R3))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer31Color = Color.FromHex("#0DA03E");
                            colorHandler.Answer41Color = Color.FromHex("#8F8F8F");
                        }
                        else if (IsAnswerStoredEqualsTo(0, ERisposta.D))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer41Color = Color.FromHex("#0DA03E");
                        }
                    }
                    else
                    {
                        if (IsAnswerStoredEqualsTo(0, ERisposta.A) || IsAnswerStoredEqualsTo(0, ERisposta.R1))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#D20613");
                            colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer41Color = Color.FromHex("#8F8F8F");

                        }
                        else if (IsAnswerStoredEqualsTo(0, ERisposta.B) || IsAnswerStoredEqualsTo(0, ERisposta.R2))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer21Color = Color.FromHex("#D20613");
                            colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer41Color = Color.FromHex("#8F8F8F");
                        }
                        else if (IsAnswerStoredEqualsTo(0, ERisposta.C) || IsAnswerStoredEqualsTo(0, ERisposta.R3))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer31Color = Color.FromHex("#D20613");
                            colorHandler.Answer41Color = Color.FromHex("#8F8F8F");
                        }
                        else if (IsAnswerStoredEqualsTo(0, ERisposta.D))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            colorHandler.Answer41Color = Color.FromHex("#D20613");
                        }

                        // Runs after the wrong-choice colors, so the right option's color replaces
                        // the grey set just above.
                        ERisposta asw = RispostaCorretta;

                        if (asw.Equals(ERisposta.A) || asw.Equals(ERisposta.R1))
                        {
                            colorHandler.Answer11Color = Color.FromHex("#0DA03E");
                        }
                        else if (asw.Equals(ERisposta.B) || asw.Equals(ERisposta.R2))
                        {
                            colorHandler.Answer21Color = Color.FromHex("#0DA03E");
                        }
                        else if (asw.Equals(ERisposta.C) || asw.Equals(ERisposta.R3))
                        {
                            colorHandler.Answer31Color = Color.FromHex("#0DA03E");
                        }
                        else if (asw.Equals(ERisposta.D))
                        {
                            colorHandler.Answer41Color = Color.FromHex("#0DA03E");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every index from 2 upward lands in the row-3 slots of BuildAnswerColorTrueOrFalse.
        /// </summary>
        private void BuildAnswerColorTripleTrueOrFalse(ref ColorHandler colorHandler)
        {
            int length = GetAnswers().Length;

            for (int i = 0; i < length; i++)
            {
                BuildAnswerColorTrueOrFalse(i, ref colorHandler);
            }
        }

        /// <summary>
        /// Unanswered rows stay Default even after correction. Before correction, the chosen column
        /// gets #EFE786. After correction, the chosen column gets #0DA03E or #D20613 according to
        /// IsAnswerRight, and the other column #8F8F8F. A depennato answer has Esito Corretta, so
        /// its chosen column gets #0DA03E.
        /// </summary>
        private void BuildAnswerColorTrueOrFalse(int index, ref ColorHandler colorHandler)
        {
            if (!HasNotAnswerStored(index))
            {
                if (!Corrected)
                {
                    if (IsAnswerStoredEqualsTo(index, ERisposta.Vero))
                    {
                        if (index == 0)
                        {
                            colorHandler.Answer10Color = Color.Default;
                            colorHandler.Answer11Color = Color.FromHex("#EFE786");
                        }
                        else if (index == 1)
                        {
                            colorHandler.Answer20Color = Color.Default;
                            colorHandler.Answer21Color = Color.FromHex("#EFE786");
                        }
                        else
                        {
                            colorHandler.Answer30Color = Color.Default;
                            colorHandler.Answer31Color = Color.FromHex("#EFE786");
                        }
                    }
                    else if (IsAnswerStoredEqualsTo(index, ERisposta.Falso))
                    {
                        if (index == 0)
                        {
                            colorHandler.Answer10Color = Color.FromHex("#EFE786");
                            colorHandler.Answer11Color = Color.Default;
                        }
                        else if (index == 1)
                        {
                            colorHandler.Answer20Color = Color.FromHex("#EFE786");
                            colorHandler.Answer21Color = Color.Default;
                        }
                        else
                        {
                            colorHandler.Answer30Color = Color.FromHex("#EFE786");
                            colorHandler.Answer31Color = Color.Default;
                        }
                    }
                }
                else
                {
                    if (IsAnswerRight(index))
                    {
                        if (IsAnswerStoredEqualsTo(index, ERisposta.Vero))
                        {
                            if (index == 0)
                            {
                                colorHandler.Answer11Color = Color.FromHex("#0DA03E");
                                colorHandler.Answer10Color = Color.FromHex("#8F8F8F");
                            }
                            else if (index == 1)
                            {
                                colorHandler.Answer21Color = Color.FromHex("#0DA03E");
                                colorHandler.Answer20Color = Color.FromHex("#8F8F8F");
                            }
                            else
                            {
                                colorHandler.Answer31Color = Color.FromHex("#0DA03E");
                                colorHandler.Answer30Color = Color.FromHex("#8F8F8F");
                            }
                        }
                        else if (IsAnswerStoredEqualsTo(index, ERisposta.Falso))
                        {
                            if (index == 0)
                            {
                                colorHandler.Answer10Color = Color.FromHex("#0DA03E");
                                colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            }
                            else if (index == 1)
                            {
                                colorHandler.Answer20Color = Color.FromHex("#0DA03E");
                                colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            }
                            else
                            {
                                colorHandler.Answer30Color = Color.FromHex("#0DA03E");
                                colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            }
                        }
                    }
                    else
                    {
                        if (IsAnswerStoredEqualsTo(index, ERisposta.Vero))
                        {
                            if (index == 0)
                            {
                                colorHandler.Answer11Color = Color.FromHex("#D20613");
                                colorHandler.Answer10Color = Color.FromHex("#8F8F8F");
                            }
                            else if (index == 1)
                            {
                                colorHandler.Answer21Color = Color.FromHex("#D20613");
                                colorHandler.Answer20Color = Color.FromHex("#8F8F8F");
                            }
                            else
                            {
                                colorHandler.Answer31Color = Color.FromHex("#D20613");
                                colorHandler.Answer30Color = Color.FromHex("#8F8F8F");
                            }
                        }
                        else if (IsAnswerStoredEqualsTo(index, ERisposta.Falso))
                        {
                            if (index == 0)
                            {
                                colorHandler.Answer10Color = Color.FromHex("#D20613");
                                colorHandler.Answer11Color = Color.FromHex("#8F8F8F");
                            }
                            else if (index == 1)
                            {
                                colorHandler.Answer20Color = Color.FromHex("#D20613");
                                colorHandler.Answer21Color = Color.FromHex("#8F8F8F");
                            }
                            else
                            {
                                colorHandler.Answer30Color = Color.FromHex("#D20613");
                                colorHandler.Answer31Color = Color.FromHex("#8F8F8F");
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clears only the given answers; Corrected, Esito and the counters keep their values.
        /// </summary>
        public void Reset()
        {
            RispostaData = ERisposta.Nessuna;

            foreach (Risposta r in Risposte)
            {
                r.Reset();
            }
        }


        /// <summary>
        /// Returns false and stores nothing once corrected. Otherwise it always stores, and returns
        /// true only if the slot was empty; replacing an earlier choice returns false. In single
        /// mode index is ignored.
        /// </summary>
        public bool StoreAnswer(ERisposta answer, EIndexRisposta index)
        {
            if (Corrected)
            {
                return false;
            }

            bool answered = true;

            if (!GetStoredAnswer(index).Equals(ERisposta.Nessuna))
            {
                answered = false;
            }

            if (!IsDoubleMode)
            {
                RispostaData = answer;
            }
            else
            {
                int i = (int)index;
                Risposte[i].StoreAnswer(answer);
            }

            return answered;
        }

        /// <summary>
        /// index matters only in double mode; single mode returns the question's choice.
        /// </summary>
        private ERisposta GetStoredAnswer(EIndexRisposta index)
        {
            int i = (int)index;

            if (IsDoubleMode)
            {
                return Risposte[i].GetStoredAnswer();
            }
            else
            {
                return RispostaData;
            }
        }

        /// <summary>
        /// In double mode, every answer whose RispostaCorretta equals its given answer is skipped;
        /// this relies on each answer's RispostaCorretta being set, as CorrectQuestionInDoubleMode
        /// does. answerIndex still advances on skipped answers, so comment lookups stay aligned
        /// with positions in Risposte. Single mode always adds one item.
        /// </summary>
        public WrongQuestionItem MakeQuestionForReview(bool isFacSimile, bool isSegnalata, int kid)
        {
            WrongQuestionItem domanda = new WrongQuestionItem
            {
                ImageSource = new SDravofenVGA(GetQuestionImage(Risposte.Length, isFacSimile, isSegnalata), kid, false).Path,
                Text = GetQuestionText(Risposte.Length),
                WrongAnswers = new List<WrongAnswerItem>()
            };

            if (IsDoubleMode)
            {
                int answerIndex = 0;
                foreach (Risposta r in Risposte)
                {
                    if (r.RispostaCorretta.Equals(r.RispostaData))
                    {
                        answerIndex++;
                        continue;
                    }

                    WrongAnswerItem answer = new WrongAnswerItem
                    {
                        IsDoubleMode = IsDoubleMode,
                        Text = (Risposte.Length == 1 ? string.Empty : r.GetAnswerText()),
                        AnswerRightText = string.Empty,
                        AnswerDone = r.RispostaData.Text,
                        AnswerRight = r.RispostaCorretta.Text,
                        CommentText = GetCommentForReview(answerIndex),
                        ImageSource = new SDravofenVGA(GetCommentImage(answerIndex), kid, false).Path
                    };
                    answerIndex++;

                    domanda.WrongAnswers.Add(answer);
                }
            }
            else
            {
                WrongAnswerItem answer = new WrongAnswerItem
                {
                    IsDoubleMode = IsDoubleMode,
                    Text = RispostaDataText,
                    AnswerRightText = RispostaCorrettaText,
                    AnswerDone = RispostaData.Text,
                    AnswerRight = RispostaCorretta.Text,
                    CommentText = GetCommentForReview(0),
                    ImageSource = new SDravofenVGA(GetCommentImage(0), kid, false).Path
                };

                domanda.WrongAnswers.Add(answer);
            }

            return domanda;
        }

        /// <summary>
        /// A single double-mode answer stands in for the question, so its id is returned instead of
        /// IdDomanda.
        /// </summary>
        public int GetQuizId()
        {
            if (Risposte.Length == 1 && IsDoubleMode)
            {
                return GetAnswer(0).IdRisposta;
            }
            else
            {
                return IdDomanda;
            }
        }

        /// <summary>
        /// Returns 2 for double mode with exactly one answer, 1 otherwise.
        /// </summary>
        public int GetAudioType()
        {
            if (Risposte.Length == 1 && IsDoubleMode)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// ERRORE_RISPOSTA reads the indexed answer's RisposteConErrore. Any other type reads
        /// DomandeConErrore, which HasErrTra should confirm is non-null first.
        /// </summary>
        public int GetErrTraId(ETipoErroreScheda eTipoErrore, int index)
        {
            if (eTipoErrore == ETipoErroreScheda.ERRORE_RISPOSTA)
            {
                return GetAnswer(index).RisposteConErrore.ErrorID;
            }
            else
            {
                return this.DomandeConErrore.ErrorID;
            }
        }

        public bool HasErrTra()
        {
            return this.DomandeConErrore != null;
        }

        /// <summary>
        /// Null and level 2 share one image, levels 3 and 4 have their own, and any other level
        /// (such as 1 or 7) falls to the level-5 image.
        /// </summary>
        public string GetQuestionErrTraImageSource()
        {
            if (this.DomandeConErrore == null)
            {
                return "err_lvl_2.png";
            }
            else if (this.DomandeConErrore.ErrorLevel == 2)
            {
                return "err_lvl_2.png";
            }
            else if (this.DomandeConErrore.ErrorLevel == 3)
            {
                return "err_lvl_3.png";
            }
            else if (this.DomandeConErrore.ErrorLevel == 4)
            {
                return "err_lvl_4.png";
            }

            return "err_lvl_5.png";
        }
    }
}
