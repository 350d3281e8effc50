/*
 * Four-choice console: pressing one button hides the others and submits that button's text along
 * with the click point in screen coordinates. Only quizzes of format 四択 or 連想 are accepted.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    //4択用
    public class ChoiceConsole : ChoiceConsoleBase
    {
        public ChoiceConsole()
            : base()
        {
            // Clearing both flags keeps a pressed button from being released.
            for(int i = 0; i < buttons_.Count; i++){
                buttons_[i].CanRelease = false;
                buttons_[i].DefaultCanRelease = false;
            }
        }

        protected override void ChoiceButton_Pressed(ChoiceButton sender, MouseEventArgs e)
        { //選択された
            for (int i = 0; i < 4; i++)
            {
                if (buttons_[i] != sender)
                {
                    buttons_[i].Visible = false;
                }
            }
            Submit(sender.Text, sender.PointToScreen(e.Location));
        }

        public override void SetQuiz(Quiz quiz)
        {
            // Any other format throws before the base class stores the quiz.
            if (quiz.Format != QuizFormat.四択 && quiz.Format != QuizFormat.連想)
                throw new ArgumentException();
            base.SetQuiz(quiz);
        }
    }
}
