/*
 * Presents a two-choice answer panel made of a circle button and a cross button, each also
 * listening to the keys set for it in the keyboard settings. A press hides the other button and
 * submits the pressed button's mark with the press point in screen coordinates. Reset shows both
 * buttons again, and SetQuiz only checks the quiz format, since the two labels never change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.DirectX.Direct3D;
using DX9 = Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class AltConsole : ConsoleBase
    {
        private AltButton circle_;
        private AltButton cross_;

        public AltConsole()
        {
            // ボタン
            circle_ = new AltButton();
            cross_ = new AltButton();
            cross_.IsCircle = false;

            // コンソール
            circle_.Size = new SizeF(180, 180);
            circle_.Location = new PointF(20, 20);
            circle_.ListenKeys = Game.Settings.Keyboard.Circle;
            cross_.Location = new PointF(230, 20);
            cross_.Size = new SizeF(180, 180);
            cross_.ListenKeys = Game.Settings.Keyboard.Cross;

            // Inflate(-10, -10) moves every edge 10 pixels inward, so a 180-pixel square shrinks
            // to 160 pixels and its corner moves 10 along each axis; this shrink is done before
            // Parent is set.
            RectangleF r = circle_.AbsoluteBounds;
            r.Inflate(-10, -10);
            circle_.Location = r.Location;
            circle_.Size = r.Size;

            r = cross_.AbsoluteBounds;
            r.Inflate(-10, -10);
            cross_.Location = r.Location;
            cross_.Size = r.Size;

            circle_.Parent = this;
            cross_.Parent = this;
            // The width is 20 + 180 + 30 + 180 + 20, so the cross button's right edge at 410
            // leaves a 20-pixel margin.
            Width = 430;

            CenterPosition = ConsoleCenterPosition;

            circle_.Pressed += AltButton_Pressed;
            cross_.Pressed += AltButton_Pressed;

            OnConstructorTail();
        }

        private void AltButton_Pressed(object sender, MouseEventArgs e)
        {
            if (sender == circle_)
            {
                cross_.Visible = false;
                Submit("○", circle_.PointToScreen(e.Location));
            }
            else
            {
                circle_.Visible = false;
                Submit("×", cross_.PointToScreen(e.Location));
            }
        }

        public override void Reset()
        {
            circle_.Visible = true;
            cross_.Visible = true;

            base.Reset();
        }

        public override void SetQuiz(Quiz quiz)
        {
            if (quiz.Format != QuizFormat.二択)
                throw new ArgumentException();
        }
    }
}
