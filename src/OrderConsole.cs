/*
 * Lets the player reorder the shuffled letters of the answer, one letter per button, and submits
 * the resulting string. A first click raises a button, clicking the raised one lowers it, and
 * clicking another swaps the two. Each swap follows a rectangular path from RectanglePlotter,
 * played back by OrderButton.OnUpdate over MotionTimespan. buttons_ is kept in display order by
 * swapping its slots when a swap starts, so the OK handler reads letters straight from the list.
 * SetQuiz needs the 並替 format and at most MaxStrLen letters.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;

using Microsoft.DirectX.Direct3D;
using DX9 = Microsoft.DirectX.Direct3D;

using Microsoft.DirectX;

using Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class OrderConsole : ConsoleBase
    {
        public class OrderButton : ButtonBase
        {
            public const float ButtonWidth = 50.0f;
            public const float ButtonHeight = 50.0f;
            public const float JumpHeight = 10.0f;      // ボタンが上下する高さ
            public const float MotionTimespan = 0.8f;   // 移動するアニメーションの時間の長さ

            private bool isJumping_;
            private bool isLocked_;
            private PointF[] orbit_;
            private float timeMotionBegin_; // サブボタンと入れ替わるモーションのボタン位置更新に用いる

            public OrderButton() : base()
            {
                FontID = QNA.FontID.Ordering;
                ForeColor = new Blender(Blender.CvBlack);
                BackImageID = TextureID.BtnOrd;

                Size = new SizeF(ButtonWidth, ButtonHeight);
            }

            /// <summary>
            /// The button is released right after being pressed, so it never stays in the pressed
            /// state.
            /// </summary>
            protected override void OnPress(System.Windows.Forms.MouseEventArgs mea)
            {
                base.OnPress(mea);

                TryRelease();
            }

            // ボタンが上下するかどうか
            public bool IsJumping
            {
                get { return isJumping_; }
                set { isJumping_ = value; }
            }

            // ボタンが上下するどちらかの動きに入っているかどうか
            public bool IsLocked { get { return isLocked_; } }

            // ボタン入れ替わり時に利用する関数
            public void SetOrbit(PointF[] orbit)
            {
                if (isLocked_)
                    throw new InvalidOperationException();

                orbit_ = orbit;
                // Start time of the motion; OnUpdate measures elapsed time from here.
                timeMotionBegin_ = Game.Timer.Current.Total;
                isLocked_ = true;
            }

            internal override void OnUpdate(GameTime time)
            {
                base.OnUpdate(time);
                if (orbit_ == null)
                    return;

                // Orbit animation
                float span = time.Total - timeMotionBegin_;

                // Progress runs from 0 to 1 over MotionTimespan and picks a point by index, so
                // points are evenly spaced in time. With 101 points, 0.4 seconds in gives progress
                // 0.5 and point 50; repeated points make the button pause.
                float nth = span / MotionTimespan; // 何移動目か
                nth = Math.Min(1.0f, Math.Max(0.0f, nth));
                this.Location = orbit_[(int)(nth * (orbit_.Length - 1))];

                // The button is unlocked and free to take a new path only once the last point is
                // reached.
                if (nth == 1.0f)
                {
                    orbit_ = null;
                    isLocked_ = false;
                }
            }

            // リセットする
            public override void Reset()
            {
                base.Reset();
                isJumping_ = false;
                isLocked_ = false;
                orbit_ = null;
            }
        }

        // ボタン移動軌道の計算
        public abstract class Plotter
        {
            // 上まわり軌道計算
            // src・dstを結ぶ上まわる旋回軌道(srcから左半分が始点)を計算する
            // minY : y座標画margin
            // ※(その大きさはとりあえず適当)
            public abstract PointF[] PlotUpperOrbit
                (PointF src, PointF dst, float minY);

            // 下まわり軌道計算
            // src・dstを結ぶ下まわる旋回軌道(srcから左半分が始点)を計算する
            // maxY : y座標画margin
            // ※(その大きさはとりあえず適当)
            public abstract PointF[] PlotLowerOrbit
                (PointF src, PointF dst, float maxY);
        }

        public class RectanglePlotter : Plotter
        {
            /// <summary>
            /// 0.4 points per pixel means a step of 2.5 pixels between points.
            /// </summary>
            private const float PointsPerPixel = 0.4f;
            /// <summary>
            /// Number of copies of the turning point, which becomes a pause of that many time
            /// slots.
            /// </summary>
            private const int FirstStop = 15;

            private void VertMove(PointF src, PointF dst, float ppp, List<PointF> orbit)
            {
                // Points lie strictly between src and dst, one step apart, and dst is appended
                // last: from y 100 to y 90 this gives 97.5, 95, 92.5 and 90. When src and dst
                // share a y, only dst is added.
                float delta = 1.0f / ppp;
                float x = src.X;
                if (src.Y > dst.Y)
                {
                    float y = src.Y - delta;
                    while (y > dst.Y)
                    {
                        orbit.Add(new PointF(x, y));
                        y -= delta;
                    }
                }
                else
                {
                    float y = src.Y + delta;
                    while (y < dst.Y)
                    {
                        orbit.Add(new PointF(x, y));
                        y += delta;
                    }
                }
                orbit.Add(dst);
            }

            private void HorizMove(PointF src, PointF dst, float ppp, List<PointF> orbit)
            {
                // Same stepping as VertMove, along x.
                float delta = 1.0f / ppp;
                float y = src.Y;
                if (src.X > dst.X)
                {
                    float x = src.X - delta;
                    while (x > dst.X)
                    {
                        orbit.Add(new PointF(x, y));
                        x -= delta;
                    }
                }
                else
                {
                    float x = src.X + delta;
                    while (x < dst.X)
                    {
                        orbit.Add(new PointF(x, y));
                        x += delta;
                    }
                }
                orbit.Add(dst);
            }

            // 軌跡作成用アルゴリズム
            // 各移動のピクセル単位の移動量(まだピクセル単位ではないが)は等速で一定とする

            public override PointF[] PlotUpperOrbit(PointF src, PointF dst, float minY)
            {
                List<PointF> orbit = new List<PointF>();

                // The path goes straight up from src to height minY, pauses, crosses to above dst,
                // then drops onto dst.
                PointF top = new PointF(src.X, minY);

                float ppp;  // Points per pixel
                float srcDstGap = Math.Min(src.Y, dst.Y) - minY;
                float c = srcDstGap * PointsPerPixel;
                // This works out to PointsPerPixel whenever the gap is non-zero.
                ppp = c / srcDstGap;

                // Vertical move
                VertMove(src, top, ppp, orbit);

                // Wait at first stop
                for (int i = 0; i < FirstStop; i++)
                {
                    orbit.Add(top);
                }

                // Moving horizontally
                PointF top2 = new PointF(dst.X, minY);
                HorizMove(top, top2, PointsPerPixel, orbit);

                // Vertical move to the destination
                VertMove(top2, dst, PointsPerPixel, orbit);

                return orbit.ToArray();
            }

            public override PointF[] PlotLowerOrbit(PointF src, PointF dst, float maxY)
            {
                List<PointF> orbit = new List<PointF>();

                // Mirror of the upper path: down to maxY, pause, across, then up onto dst.
                PointF bot = new PointF(src.X, maxY);
                PointF bot2 = new PointF(dst.X, maxY);

                // Vertical move
                VertMove(src, bot, PointsPerPixel, orbit);
                // Wait at first stop
                for (int i = 0; i < FirstStop; i++)
                {
                    orbit.Add(bot);
                }
                // Moving horizontally
                HorizMove(bot, bot2, PointsPerPixel, orbit);
                // Vertical move to the destination
                VertMove(bot2, dst, PointsPerPixel, orbit);

                return orbit.ToArray();
            }
        }

        /// <summary>
        /// Number of letter buttons, and the longest answer SetQuiz accepts.
        /// </summary>
        private const int MaxStrLen = 14;
        private const float Spacing = 8.0f;   // [pixel]
        private List<OrderButton> buttons_;
        private OKButton ok_;

        public OrderConsole()
        {
            Width = 750.0f;
            CenterPosition = ConsoleCenterPosition;

            // create OrderButtons
            buttons_ = new List<OrderButton>(MaxStrLen);
            for (int i = 0; i < MaxStrLen; i++)
            {
                OrderButton btn = new OrderButton();
                btn.Parent = this;
                btn.MouseDown += OrderButton_MouseDown;

                buttons_.Add(btn);
            }

            DoLayout();

            // Create the OK button
            ok_ = new OKButton();
            // The OK button is centered horizontally and sits 10 pixels above the bottom edge.
            ok_.X = (Width - ok_.Width) / 2;
            ok_.Y = Height - ok_.Height - 10;
            ok_.Parent = this;
            ok_.Pressed += (s, mea) =>
            {
                StringBuilder sb = new StringBuilder(MaxStrLen);
                foreach (OrderButton b in buttons_)
                {
                    // Reading stops at the first hidden button, relying on the visible buttons
                    // filling the leading slots as SetText leaves them.
                    if (b.Visible == false)
                        break;
                    sb.Append(b.Text);
                }

                PointF pos = ok_.PointToScreen(mea.Location);
                Submit(sb.ToString(), pos);
            };

            OnConstructorTail();
        }

        // ボタンを配置する
        private void DoLayout()
        {
            List<OrderButton> btns = new List<OrderButton>();
            foreach (OrderButton b in buttons_)
                if (b.Visible)
                    btns.Add(b);

            if (btns.Count == 0)
                return;

            // Layout horizontally in the middle of console
            float allBtnsWidth = OrderButton.ButtonWidth * btns.Count + Spacing * (btns.Count - 1);
            float x = (Width - allBtnsWidth) / 2.0f;
            float y = (Height - OrderButton.ButtonHeight) / 2.0f;
            foreach (OrderButton b in btns)
            {
                b.Location = new PointF(x, y);
                x += OrderButton.ButtonWidth + Spacing;
            }
        }

        // セットした問題区分が並替かどうか
        public override void SetQuiz(Quiz quiz)
        {
            if (quiz.Format != QuizFormat.並替)
                throw new ArgumentException();

            string quizText = quiz.Answer;
            // An answer longer than MaxStrLen letters would not fit on the buttons.
            if (quizText.Length > MaxStrLen)
                throw new ArgumentException();

            SetText(quizText);
        }

        public void SetText(string text)
        {
            // The letters are shuffled before being placed; callers of SetText must pass at most
            // MaxStrLen characters, or indexing buttons_ fails.
            text = QuizUtility.Shuffle(text);

            // describe strings in OrderButtons
            int i = 0;
            for (; i < text.Length; i++)
            {
                buttons_[i].Text = text[i].ToString();
                buttons_[i].Visible = true;
            }

            for (; i < buttons_.Count; i++)
            {
                buttons_[i].Visible = false;
            }

            DoLayout();
        }

        protected override void OnSubmittingAnswer()
        {
            base.OnSubmittingAnswer();

            // The letters are frozen once an answer is submitted; Reset enables them again.
            foreach (OrderButton b in buttons_)
                b.Enabled = false;
        }

        public override void Reset()
        {
            base.Reset();

            foreach (OrderButton b in buttons_)
                b.Enabled = true;
        }

        #region Event handlers ////////////////////////////////////////////////////////////
        private void OrderButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            OrderButton srcBtn = (OrderButton)sender;
            // ignore clicks while it is locked, in motion
            if (srcBtn.IsLocked)
                return;

            // At most one button is raised at a time, because a button is raised only when none
            // is.
            OrderButton jumpingBtn = buttons_.Find(b => b.IsJumping);
            if (jumpingBtn == sender)
            {
                // Clicking the raised button drops it back by JumpHeight.
                jumpingBtn.Y += OrderButton.JumpHeight;
                jumpingBtn.IsJumping = false;
                return;
            }

            if (jumpingBtn == null)
            {
                jumpingBtn = sender as OrderButton;
                jumpingBtn.Y -= OrderButton.JumpHeight;
                jumpingBtn.IsJumping = true;
                return;
            }
            else
            {
                OrderButton lowBtn = sender as OrderButton;
                if (lowBtn.IsLocked)
                    return;

                Plotter plotter = new RectanglePlotter();
                // Both paths turn 1.2 button heights (60 pixels) above or below the clicked
                // button's y.
                float bottomLimit = lowBtn.Y + OrderButton.ButtonHeight * 1.2f;
                float topLimit = lowBtn.Y - OrderButton.ButtonHeight * 1.2f;
                // The lower button heads for the raised button's resting position, JumpHeight
                // below where it is drawn now.
                PointF p = new PointF(jumpingBtn.X, jumpingBtn.Y + OrderButton.JumpHeight);
                // The raised button passes over the top to the clicked button's place while the
                // clicked one passes underneath; both stay locked until their paths end.
                jumpingBtn.SetOrbit(plotter.PlotUpperOrbit(jumpingBtn.Location, lowBtn.Location, topLimit));
                lowBtn.SetOrbit(plotter.PlotLowerOrbit(lowBtn.Location, p, bottomLimit));
                jumpingBtn.IsJumping = false;

                int jumpBtnIndex = buttons_.IndexOf(jumpingBtn);
                int lowBtnIndex = buttons_.IndexOf(lowBtn);
                if (jumpBtnIndex < 0 || lowBtnIndex < 0)
                    throw new Exception();

                // Slots are swapped now, not when the motion ends, so buttons_ already holds the
                // final order.
                buttons_[jumpBtnIndex] = lowBtn;
                buttons_[lowBtnIndex] = jumpingBtn;

            }
        }
        #endregion /////////////////////////////////////////////////////////////////////////
    }
}
