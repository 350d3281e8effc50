/*
 * Builds an ordering answer from the order in which the player presses the choice buttons, writing
 * each press as a letter counted from 'a' by the button's index. Releasing a button takes it back
 * out of the order. AnswerTextChanged is raised on every change, and the answer is submitted once
 * as many buttons are pressed as the quiz has choices.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.DirectX.Direct3D;
using DX9 = Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class SortConsole : ChoiceConsoleBase
    {
        /// <summary>
        /// Number of presses that completes the answer, taken from the quiz's choice count.
        /// </summary>
        private int nVisibleBtns_;
        private List<ChoiceButton> order_ = new List<ChoiceButton>(4);
        private string answer_ = "";
        public event EventHandler AnswerTextChanged;

        public SortConsole() : base()
        {
            foreach (ChoiceButton b in buttons_)
            {
                b.CanRelease = true;
                b.DefaultCanRelease = true;
                b.Released += ChoiceButton_Released;
            }
        }

        public string AnswerText { get { return answer_; } }

        public override void SetQuiz(Quiz quiz)
        {
            Q順番Quiz q = quiz as Q順番Quiz;
            if (q == null)
                throw new ArgumentException();

            base.SetQuiz(q);
            nVisibleBtns_ = q.Choices.Count;
        }

        protected override void ChoiceButton_Pressed(ChoiceButton sender, System.Windows.Forms.MouseEventArgs e)
        {
            order_.Add(sender);

            UpdateAnswer();

            // Release is locked on every button so the submitted order can no longer change.
            if (order_.Count >= nVisibleBtns_)
            {
                foreach (ChoiceButton b in buttons_)
                    b.CanRelease = false;

                Submit(answer_, sender.PointToScreen(e.Location));
            }
        }

        void ChoiceButton_Released(Object s, System.Windows.Forms.MouseEventArgs e)
        {
            ChoiceButton btn = (ChoiceButton)s;
            // A released button missing from order_ raises an exception.
            if (order_.Remove(btn) == false)
                throw new Exception();

            UpdateAnswer();
        }

        void UpdateAnswer()
        {
            StringBuilder sb = new StringBuilder(4);
            int i;
            foreach (ChoiceButton b in order_)
            {
                i = buttons_.IndexOf(b);
                if (i < 0)
                    throw new Exception();

                // Example: pressing the third button and then the first gives "ca".
                char c = (char)('a' + i);
                sb.Append(c);
            }

            answer_ = sb.ToString();
            if (AnswerTextChanged != null)
                AnswerTextChanged(this, EventArgs.Empty);
        }

        // リセットする
        public override void Reset()
        {
            // int.MaxValue stays above any count, so no press submits before the next SetQuiz.
            nVisibleBtns_ = int.MaxValue;
            answer_ = "";
            order_.Clear();
            base.Reset();
        }
    }
}
