/*
 * Works out how the true and false buttons of an interactive-lecture question should look.
 * ButtonQuestionManager takes the lecture state, the answer given and the correct answer, computes
 * both SButtonInfo objects once in its constructor and exposes them through two getters.
 * SButtonInfo holds the text colour, background colour, enabled flag, text and width, with a
 * preset method for each visual state.
 */
using System;

namespace PriviMex.Util
{
    public class ButtonQuestionManager
    {
        public const int Vero = 0;
        public const int Falso = 1;
        private const int NumeroRisposte = 2;

        private readonly EStatoAulaInterattiva _stato;
        private readonly int _rispostaData;
        private readonly int _rispostaCorretta;
        private readonly SButtonInfo[] _buttonsInfo;

        /// <summary>
        /// rispostaData must be -1 (no answer), 0 or 1. In EndQuestion, rispostaCorretta must also
        /// be 0 or 1. Any other value that reaches an array index throws IndexOutOfRangeException.
        /// </summary>
        public ButtonQuestionManager(EStatoAulaInterattiva stato, int rispostaData, int rispostaCorretta)
        {
            _stato = stato;
            _rispostaData = rispostaData;
            _rispostaCorretta = rispostaCorretta;
            _buttonsInfo = new SButtonInfo[NumeroRisposte];

            _buttonsInfo[Vero] = new SButtonInfo();
            _buttonsInfo[Falso] = new SButtonInfo();

            // Runs only once, and the fields are readonly, so a new state needs a new manager.
            ElaborateButtonInformation();
        }

        private void SetEnabledButtons(bool enabled)
        {
            _buttonsInfo[Vero].Enabled = enabled;
            _buttonsInfo[Falso].Enabled = enabled;
        }

        private void ElaborateButtonInformation()
        {
            // Any state other than Question and EndQuestion leaves both buttons at the default:
            // white text on Blu, enabled.
            switch (_stato)
            {
                case EStatoAulaInterattiva.Question:
                    {
                        /// Nessuna risposta, tutti e due button di default. Quando la risposta è data si disabilitano i button
                        if (_rispostaData > -1)
                        {
                            // The chosen answer turns yellow, and both buttons are disabled in
                            // this state.
                            _buttonsInfo[_rispostaData].SetToAnswerButton();
                            _buttonsInfo[InvertAnw(_rispostaData)].SetToNotAnswerButton();
                        }

                        break;
                    }
                case EStatoAulaInterattiva.EndQuestion:
                    {
                        // Disables both buttons up front. Every branch below also replaces both
                        // with disabled presets.
                        SetEnabledButtons(false);

                        // User didn't give an answer
                        if (_rispostaData == -1)
                        {
                            // With no answer given, the correct button shows green and the other
                            // keeps Blu, both disabled.
                            _buttonsInfo[_rispostaCorretta].SetToCorrectButton();
                            _buttonsInfo[InvertAnw(_rispostaCorretta)].SetToNotAnswerButton();
                            break;
                        }

                        // Example: answer 1 with correct answer 0 makes Falso red and Vero dark
                        // grey. The correct button is not shown green when the user picked wrong.
                        if (_rispostaData == _rispostaCorretta)
                            _buttonsInfo[_rispostaData].SetToCorrectButton();
                        else
                            _buttonsInfo[_rispostaData].SetToWrongButton();

                        _buttonsInfo[InvertAnw(_rispostaData)].SetToNotClickedButton();

                        break;
                    }
            }
        }

        /// <summary>
        /// Maps 0 to 1 and 1 to 0. It only gives a valid index for those two inputs.
        /// </summary>
        private int InvertAnw(int index) => Math.Abs(index - 1);

        /// <summary>
        /// Returns the stored instance, so changing it, for example setting Enabled, alters what
        /// later callers see.
        /// </summary>
        public SButtonInfo GetTrueButtonInfo() => _buttonsInfo[Vero];

        public SButtonInfo GetFalseButtonInfo() => _buttonsInfo[Falso];
    }

    public class SButtonInfo
    {
        public string TextColor { get; private set; }
        public string Color { get; private set; }
        public bool Enabled { get; set; }
        public string Text { get; set; }
        public int WidthRequest { get; set; }

        public SButtonInfo(string textColor, string color, bool enabled)
        {
            SetInfoButton(textColor, color, enabled);
        }

        public SButtonInfo(string textColor, string color, bool enabled, string text, int width)
        {
            SetInfoButton(textColor, color, enabled);
            Text = text;
            WidthRequest = width;
        }

        public SButtonInfo()
        {
            SetInfoButton(Colors.White, Colors.Blu, true);
        }

        /// <summary>
        /// The only way TextColor and Color change, since their setters are private. Every preset
        /// leaves Text and WidthRequest untouched.
        /// </summary>
        private void SetInfoButton(string textColor, string color, bool enabled)
        {
            TextColor = textColor;
            Color = color;
            Enabled = enabled;
        }

        public void SetToAnswerButton()
        {
            SetInfoButton(Colors.White, Colors.Yellow, false);
        }

        public void SetToCorrectButton()
        {
            SetInfoButton(Colors.White, Colors.Green, false);
        }

        public void SetToWrongButton()
        {
            SetInfoButton(Colors.White, Colors.Red, false);
        }

        public void SetToNotClickedButton()
        {
            SetInfoButton(Colors.White, Colors.DarkGrey, false);
        }

        public void SetToNotAnswerButton()
        {
            SetInfoButton(Colors.White, Colors.Blu, false);
        }

        public void InitialStatus()
        {
            SetInfoButton(Colors.White, Colors.Blu, true);
        }
    }
}
