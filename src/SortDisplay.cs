using System;
using System.Drawing;

namespace QNA
{
    /// <summary>
    /// 順番当ての入力表示。A row of boxes that shows the SortConsole's answer one letter a box, in the
    /// order the choices were pressed.
    /// </summary>
    public class SortDisplay : Component
    {
        private const float BoxSize = 40;
        private const float Spacing = 5;
        private Component[] boxes_;
        private SortConsole console_;

        public SortDisplay(int count)
        {
            boxes_ = new Component[count];
            for (int i = 0; i < count; i++)
            {
                boxes_[i] = new Component();
                boxes_[i].BackImageID = TextureID.CharBox;
                boxes_[i].FontID = FontID.Chars4;
                boxes_[i].Size = new SizeF(BoxSize, BoxSize);
                boxes_[i].Location = new PointF(i * (BoxSize + Spacing), 0);
                boxes_[i].Parent = this;
            }
            // The width leaves out the trailing gap, so four boxes give 4 × 45 − 5 = 175.
            Size = new SizeF(count * (BoxSize + Spacing) - Spacing, BoxSize);
        }

        public void Connect(SortConsole console)
        {
            console_ = console;
            console_.AnswerTextChanged += SortConsole_AnswerTextChanged;
        }

        private void SortConsole_AnswerTextChanged(object sender, EventArgs e)
        {
            string answer = console_.AnswerText.ToUpper();
            // Boxes past the answer's length are emptied, and letters past the last box are not
            // shown.
            for (int i = 0; i < boxes_.Length; i++)
                boxes_[i].Text = i < answer.Length ? answer[i].ToString() : "";
        }

        public override void Dispose()
        {
            // Unhooking keeps the console from calling into a disposed display.
            if (console_ != null)
                console_.AnswerTextChanged -= SortConsole_AnswerTextChanged;
            base.Dispose();
        }
    }
}
