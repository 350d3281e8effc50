using System;
using System.Drawing;
using System.Windows.Forms;

namespace QNA
{
    /// <summary>
    /// 数値入力ボックス。Shows Value on the number box; the arrow buttons change it by one, kept
    /// between Minimum and Maximum.
    /// </summary>
    public class NumericUpdown : Component
    {
        private decimal minimum_ = 0;
        private decimal maximum_ = 100;
        private decimal value_;
        private Arrow up_;
        private Arrow down_;

        private class Arrow : ButtonBase
        {
            public Arrow(TextureID image)
            {
                BackImageID = image;
                // Released at once, so every click is a new press.
                Pressed += (s, e) => TryRelease();
            }
        }

        public NumericUpdown()
        {
            BackImageID = TextureID.NumberBox;
            up_ = new Arrow(TextureID.UpArrow);
            up_.Pressed += (s, e) => Value += 1;
            up_.Parent = this;
            down_ = new Arrow(TextureID.DownArrow);
            down_.Pressed += (s, e) => Value -= 1;
            down_.Parent = this;
            Value = value_;
        }

        public decimal Minimum
        {
            get { return minimum_; }
            set
            {
                minimum_ = value;
                Value = value_;
            }
        }

        public decimal Maximum
        {
            get { return maximum_; }
            set
            {
                maximum_ = value;
                Value = value_;
            }
        }

        public decimal Value
        {
            get { return value_; }
            set
            {
                value_ = Math.Min(maximum_, Math.Max(minimum_, value));
                Text = value_.ToString();
            }
        }

        protected override void OnResize()
        {
            base.OnResize();
            // The arrows are stacked at the right, each half the height.
            SizeF size = new SizeF(Height / 2, Height / 2);
            up_.Size = size;
            up_.Location = new PointF(Width - size.Width, 0);
            down_.Size = size;
            down_.Location = new PointF(Width - size.Width, size.Height);
            TextPadding = new Padding(0, 0, (int)size.Width, 0);
        }
    }
}
