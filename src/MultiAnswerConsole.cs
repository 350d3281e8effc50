/*
 * Shows choice buttons that toggle on and off, plus an OK button that submits every pressed choice
 * at once. Pressing OK collects the pressed buttons' text in button order, hides the rest, and
 * submits the list from the OK button's center in screen coordinates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.DirectX.Direct3D;
using DX9 = Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class MultiAnswerConsole : ChoiceConsoleBase
    {
        protected OKButton ok_;

        public MultiAnswerConsole() : base()
        {
            // The console widens by the OK button plus a 20-pixel gap; the button sits 10 pixels
            // right of the fourth choice.
            Width += OKButton.OKButtonDefaultSize.Width + 20;

            for (int i = 0; i < buttons_.Count; i++)
            {
                buttons_[i].CanRelease = true;
                buttons_[i].DefaultCanRelease = true;
            }

            ok_ = new OKButton();
            ok_.X = buttons_[3].Right + 10;
            ok_.Y = buttons_[3].Y;
            ok_.Parent = this;
            ok_.Pressed += OKButton_Pressed;
        }

        private void OKButton_Pressed(object sender, MouseEventArgs e)
        {
            List<string> selected = new List<string>();
            for (int i = 0; i < buttons_.Count; i++)
            {
                ChoiceButton b = buttons_[i];
                if (b.IsPressed == true)
                {
                    selected.Add(b.Text);
                }
                else
                {
                    b.Visible = false;
                }
            }

            Submit(selected, PointToScreen(ok_.CenterPosition));
        }

        /// <summary>
        /// A choice press takes no console action; the answer is read when OK is pressed.
        /// </summary>
        protected override void ChoiceButton_Pressed(ChoiceButton sender, System.Windows.Forms.MouseEventArgs e)
        { }

        public override void SetQuiz(Quiz quiz)
        {
            if (quiz.Format != QuizFormat.多答)
                throw new ArgumentException();

            base.SetQuiz(quiz);
        }
    }
}
