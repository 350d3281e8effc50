/*
 * Shows a number in five digit boxes laid out in a row, in the form dd.dd. Setting Value splits
 * the number into per-box codes. Moving, resizing or changing Spacing re-runs the layout, and
 * Offset is passed to every box.
 */
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Math = System.Math;

namespace QNA
{
    /// <summary>
    /// 10進数値の表示と入力を受け取るコンポーネント
    /// </summary>
    public class DecimalBox : Component
    {
        DigitBox[] boxes_;
        float value_;
        float spacing_;
        bool hideFirstZero_;
        public DecimalBox()
        {
            boxes_ = new DigitBox[5];
            for (int i = 0; i < 5; i++)
            {
                boxes_[i] = new DigitBox();
                boxes_[i].Parent = this;
            }
            DoLayout();
        }
        /// <summary>
        /// 値を取得/設定する
        /// </summary>
        public float Value
        {
            get { return value_; }
            set
            {
                value_ = value;
                UpdateBoxValues();
            }
        }
        /// <summary>
        /// 桁間の間隔を取得/設定する
        /// </summary>
        public float Spacing
        {
            get { return spacing_; }
            set { spacing_ = value; DoLayout(); }
        }
        /// <summary>
        /// 1桁目が0の場合に空白で表示するかどうかを取得/設定する
        /// </summary>
        public bool HideFirstZero
        {
            get { return hideFirstZero_; }
            set { hideFirstZero_ = value; }
        }
        public TextureID Offset
        {
            get { return boxes_[0].Offset; }
            set
            {
                foreach (DigitBox box in boxes_)
                    box.Offset = value;
            }
        }
        /// <summary>
        /// 子コンポーネントの配置をおこなう
        /// </summary>
        private void DoLayout()
        {
            float x = 0F, y = 0F;
            // Each box gets an equal share of the width left after the four gaps. For example,
            // Width 90 and Spacing 5 gives (90 - 20) / 5 = 14 per box.
            float w = (Width - (boxes_.Length - 1) * spacing_) / 5;
            float h = Height;
            foreach (DigitBox box in boxes_)
            {
                box.Location = new PointF(x, y);
                box.Size = new SizeF(w, h);
                x += w + spacing_;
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
        private void UpdateBoxValues()
        {
            int x;
            // Values of 100 or more show 1, 0, 0 in the middle three boxes, with blank ends and no
            // decimal point.
            if (value_ >= 100)
            {
                boxes_[0].Value = DigitBox.InactiveValue;
                boxes_[1].Value = 1;
                boxes_[2].Value = 0;
                boxes_[3].Value = 0;
                boxes_[4].Value = DigitBox.InactiveValue;
                return;
            }
            // Scales to hundredths, truncates and clamps negatives to 0. For example, 5.5 gives
            // 550, which the next steps split into 0, 5, '.', 5, 0.
            x = Math.Max(0, (int)(value_ * 100));
            // 直接的な計算方法なので、空白はない(-1になることはない)
            boxes_[0].Value = Math.DivRem(x, 1000, out x);
            boxes_[1].Value = Math.DivRem(x, 100, out x);
            boxes_[2].Value = 10; // '.'
            boxes_[3].Value = Math.DivRem(x, 10, out x);
            boxes_[4].Value = x;
            // Only the leading zero is blanked, so 5.5 shows as 5.50 with an empty first box.
            // Changing HideFirstZero takes effect at the next Value set.
            if (hideFirstZero_ && boxes_[0].Value == 0)
                boxes_[0].Value = DigitBox.InactiveValue;
        }
        internal override void OnRender(Device device, Sprite sprite)
        {
            // The child boxes are drawn first, then the base rendering of this component.
            foreach (DigitBox box in boxes_)
                box.OnRender(device, sprite);
            base.OnRender(device, sprite);
        }
    }
}
