/*
 * Shows a point total in a centred DecimalBox over a background image, counting up to a higher
 * value over three seconds at a constant rate. The Point setter starts or cancels the animation,
 * and OnUpdate advances it each frame from the game time.
 */
using System.Drawing;

namespace QNA
{
    public class PointDisplay : Component
    {
        private const float NotStarted = float.MinValue;
        private const float AnimationSpan = 3F;
        DecimalBox box_;
        float point_;
        float ptOffset_;
        float ptIncPerSec_;
        /// <summary>
        /// float.MinValue marks that no animation is running.
        /// </summary>
        float timeAnimeStart_ = NotStarted;
        public PointDisplay()
        {
            box_ = new DecimalBox();
            box_.Parent = this;
            box_.Size = new SizeF(90, 45);
            box_.Offset = TextureID.Point0;
            DoLayout();
            this.BackImageID = TextureID.PointBack;
            Point = 0;
            // The HideFirstZero setting is applied only when Settings exists.
            if (Game.Settings  != null)
                if (Game.Settings .Components.Point .HideFirstZero)
                    box_.HideFirstZero = true;
        }

        /// <summary>
        /// 表示するポイント数を取得/設定する。
        /// 三秒かけて徐々に値が増大する。
        /// </summary>
        public float Point
        {
            get { return point_; }
            set
            {
                // An increase animates. For example, going from 10 to 40 counts 10 points per
                // second, so the box shows 25 after 1.5 s. A new increase during an animation
                // starts from the previous target, not from the value on screen.
                if (value > point_)
                {
                    ptOffset_ = point_;
                    ptIncPerSec_ = (value - point_) / AnimationSpan;
                    point_ = value;
                    timeAnimeStart_ = Game.Timer.Current.Total;
                }
                else
                {
                    // Equal or lower values show at once and stop any running animation.
                    point_ = value;
                    ptOffset_ = value;
                    box_.Value = value;
                    timeAnimeStart_ = NotStarted;
                }
            }
        }
        internal override void OnUpdate(GameTime time)
        {
            if (timeAnimeStart_ != NotStarted)
            {
                float addPt = (time.Total - timeAnimeStart_) * ptIncPerSec_;
                float nextPt = ptOffset_ + addPt;
                // Clamps at the target and ends the animation, so a long frame never overshoots.
                if (nextPt >= point_)
                {
                    timeAnimeStart_ = NotStarted;
                    nextPt = point_;
                }
                box_.Value = nextPt;
            }
            base.OnUpdate(time);
        }
        private void DoLayout()
        {
            PointF pt = new PointF(Width / 2, Height / 2);
            box_.CenterPosition = pt;
        }
        protected override void OnResize()
        {
            DoLayout();
            base.OnResize();
        }
    }
}
