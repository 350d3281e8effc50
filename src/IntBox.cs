/*
 * Displays a non-negative integer of up to four digits as a horizontally centred row of DigitBox
 * children. Setting Value splits the number into digits, marks unused boxes inactive and lays the
 * row out again. Moves and resizes also redo the layout.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class IntBox: Component
    {
        public IntBox()
        {
            boxes_ = new DigitBox[Digits];
            for (int i = 0; i < boxes_.Length; i++) {
                boxes_[i] = new DigitBox();
                boxes_[i].Parent = this;
            }
            UpdateBoxValuesAndDoLayout();
        }

        private void DoLayout()
        {
            // Each box is a quarter of the width whatever the digit count, which keeps the row
            // centred: Width 200 with two digits gives boxes of 50 starting at x = 50.
            float w = Width / Digits;
            float h = Height;
            float x = (Width - w * nActive_) / 2.0f;
            float y = 0;
            for (int i = 0; i < nActive_; ++i) {
                boxes_[i].Location = new PointF(x, y);
                boxes_[i].Size = new SizeF(w, h);
                x += w;
            }
        }

        protected override void OnMove()
        {
            base.OnMove();
            DoLayout();
        }

        protected override void OnResize()
        {
            base.OnResize();
            DoLayout();
        }

        private void UpdateBoxValuesAndDoLayout()
        {
            int v;
            // Values from 9999 up show 9999, and negatives show 0.
            if (value_ >= MaxValue)  {
                v = MaxValue;
                nActive_ = Digits;
            } else {
                v = Math.Max(0, value_);
                // 0..9 gives 1 digit (0 is counted as 1, since Log10(0) is negative infinity),
                // 10..99 gives 2, and so on.
                nActive_ = (int)Math.Log10(Math.Max(1, v)) + 1;
            }

            {
                // exp starts at 10^n and is divided by ten before each use; for 305 the loop
                // yields 3, 0 and 5 with divisors 100, 10 and 1.
                int exp = (int)Math.Pow(10, nActive_);
                int i;
                for (i = 0; i < nActive_; ++i) {
                    boxes_[i].Value = Math.DivRem(v, exp /= 10, out v);
                }
                while (i < boxes_.Length) {
                    boxes_[i++].Value = DigitBox.InactiveValue;
                }
            }

            DoLayout();
        }

        public int Value
        {
            get { return value_; }
            set {
                value_ = value;
                UpdateBoxValuesAndDoLayout();
            }
        }

        public TextureID Offset
        {
            // Read from the first box; the setter gives every box the same value.
            get { return boxes_[0].Offset; }
            set {
                foreach (DigitBox b in boxes_) {
                    b.Offset = value;
                }
            }
        }

        private const int Digits = 4;
        private const int MaxValue = 9999;

        private DigitBox[] boxes_;
        private int value_;
        private int nActive_;
    }
}
