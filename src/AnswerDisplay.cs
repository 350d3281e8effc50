/*
 * Shows an answer in a panel made of a body stacked on a foot, growing upward from a baseline.
 * SetBaseline fixes the bottom-left corner and the width. StartShowAnswer measures the text to
 * find the full height and starts the timer. OnUpdate then grows the height each frame through
 * DoLayout and fills in the text once growth has settled. EndShowAnswer hides the panel and stops
 * the timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ext = Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// 出題時に、解答を表示する背景付きコンポーネント。
    /// </summary>
    public class AnswerDisplay: Component
    {
        public AnswerDisplay()
        {
            body_ = new Component();
            body_.FontID = FontID.Answer;
            body_.ForeColor = new Blender(Blender.CvWhite);
            body_.TextPadding = new Padding(10);
            body_.TextFormat = Ext.DrawTextFormat.WordBreak
                | Ext.DrawTextFormat.Center | Ext.DrawTextFormat.VerticalCenter;
            body_.BackImageID = TextureID.AnswerBody;
            body_.Parent = this;

            foot_ = new Component();
            foot_.BackImageID = TextureID.AnswerFoot;
            foot_.Parent = this;

            Visible = false;
        }

        /// <summary>
        /// The y value is the bottom edge: DoLayout places the foot just above it and the body
        /// above the foot.
        /// </summary>
        public void SetBaseline(float x, float y, float w)
        {
            x_ = x;
            y_ = y;
            w_ = w;
        }

        /// <summary>
        /// 再配置を行います。
        /// </summary>
        private void DoLayout(float curHeight)
        {
            // Below the foot cap, the foot is 20% and the body 80% of the height, so 100 gives 20
            // and 80. A height of 200 under the maximum gives 30 and 170, and anything at or past
            // maxHeight_ is clipped to it.
            if (curHeight * FootHeightRate < FootHeightMax) {
                foot_.Size = new SizeF(w_, curHeight * FootHeightRate);
                body_.Size = new SizeF(w_, curHeight * 0.8f);
            } else if (curHeight < maxHeight_) {
                foot_.Size = new SizeF(w_, FootHeightMax);
                body_.Size = new SizeF(w_, curHeight - FootHeightMax);
            } else {
                foot_.Size = new SizeF(w_, FootHeightMax);
                body_.Size = new SizeF(w_, maxHeight_ - FootHeightMax);
            }
            foot_.Location = new PointF(x_, y_ - foot_.Height);
            body_.Location = new PointF(x_, y_ - foot_.Height - body_.Height);
        }

        public void StartShowAnswer(string answer)
        {
            timeShowStarted_ = Game.Timer.Current.Total;
            // Text stays empty while the panel grows; OnUpdate assigns answer_ later.
            body_.Text = "";
            answer_ = answer;

            Microsoft.DirectX.Direct3D.Font f = Game.Fonts.GetD3DFont(FontID.Answer);
            RectangleF abs = AbsoluteBounds;
            Padding tp = body_.TextPadding;
            Rectangle trect = new Rectangle(
                (int)abs.X + tp.Left,
                (int)abs.Y + tp.Top,
                (int)abs.Width - tp.Horizontal,
                (int)abs.Height - tp.Vertical);
            // Vertical centring is removed so DrawText reports the plain wrapped height of the
            // answer.
            Microsoft.DirectX.Direct3D.DrawTextFormat format
                = body_.TextFormat & ~Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter;
            int th = f.DrawText(Game.Sprite, answer, trect, format, 0);
            // The full height is the text height plus vertical padding plus 39, never below
            // MinHeight. For example, 50 px of text with padding 10 gives 50 + 20 + 39 = 109,
            // which is raised to 130.
            maxHeight_ = th + tp.Vertical + 10 * 3 + 9;
            maxHeight_ = Math.Max(maxHeight_, MinHeight);

            Visible = true;
        }

        public void EndShowAnswer()
        {
            Visible = false;
            // float.MinValue is the idle marker that makes OnUpdate skip layout.
            timeShowStarted_ = float.MinValue;
        }

        private const float TimespanHeightGrowth = 1.0f;
        private const float TextShowDelay = 0.5f;
        private const float FootHeightMax = 30;
        private const float FootHeightRate = 0.2f;

        private Component body_;
        private Component foot_;
        private float timeShowStarted_ = float.MinValue;
        private float x_;
        private float y_;
        private float w_;
        private float maxHeight_;
        private string answer_;

        private const float MinHeight = 130;

        internal override void OnUpdate(GameTime time)
        {
            base.OnUpdate(time);

            if (timeShowStarted_ == float.MinValue)
                return;

            // Height を徐々に成長して…
            float timespan = time.Total - timeShowStarted_;
            float rate = timespan / TimespanHeightGrowth;
            // The rate is clamped to 0..1, raised to the fourth power so growth starts slowly,
            // then mapped to 0.2..1. At 0.5 s this gives 0.0625 × 0.8 + 0.2 = 0.25 of the full
            // height.
            rate = Math.Min(1, Math.Max(0, rate));
            rate = (float)Math.Pow(rate, 4);
            rate = rate * (1 - FootHeightRate) + FootHeightRate;
            
            // 再レイアウト．
            DoLayout(maxHeight_ * rate);

            // 高さが伸びきってから少し待って、解答テキストを表示する
            if (timespan >= TextShowDelay + TimespanHeightGrowth) {
                body_.Text = answer_;
            }
        }
    }
}
