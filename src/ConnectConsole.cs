/*
 * Lets the player link each left-hand choice to a right-hand one, with up to four buttons per
 * column. Pressing a button and then one in the other column records a pair. hot_ holds the button
 * waiting for a partner and pairs_ holds the links; the press and release handlers keep both in
 * step with the buttons' pressed state. When the pair count equals the left-hand choice count from
 * SetQuiz, every button is locked and the pairs are submitted as text. OnRender draws each pair as
 * a textured strip between the facing edges of its two buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Microsoft.DirectX.Direct3D;
using DX9 = Microsoft.DirectX.Direct3D;

using Microsoft.DirectX;

using Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class ConnectConsole : ConsoleBase
    {
        /// <summary>
        /// Number of pairs that completes the answer, taken from the quiz's left-hand choice count
        /// in SetQuiz.
        /// </summary>
        private int maxPairs_;
        private List<ChoiceButton> lhsButtons_;
        private List<ChoiceButton> rhsButtons_;
        private List<ConnectPair> pairs_;

        /// <summary>
        /// Button that is pressed and still waiting for a partner in the other column, or null when
        /// there is none.
        /// </summary>
        private ChoiceButton hot_;
        /// <summary>
        /// While true, both button handlers return at once, so the TryPress and TryRelease calls
        /// this class makes itself do not re-enter the pairing logic.
        /// </summary>
        private bool suppressBtnEvents_;



        public ConnectConsole()
        {
            pairs_ = new List<ConnectPair>(4);

            lhsButtons_ = new List<ChoiceButton>(4);
            rhsButtons_ = new List<ChoiceButton>(4);
            for (int side = 0; side < 2; side++)
            {
                List<ChoiceButton> btns =
                    side == 0 ? lhsButtons_ : rhsButtons_;

                for (int i = 0; i < 4; i++)
                {
                    ChoiceButton btn = new ChoiceButton();
                    btn.Pressed += Btn_Pressed;
                    btn.Released += Btn_Released;
                    btn.Parent = this;
                    // A disabled button is drawn with the same back color as a pressed one.
                    btn.BackColor.SetColor(VisualState.Disabled,
                        btn.BackColor.GetColor(VisualState.Pressed));
                    btns.Add(btn);
                }
            }

            DoLayout();
        }

        private void Btn_Pressed(Object s, System.Windows.Forms.MouseEventArgs e)
        {
            if (suppressBtnEvents_)
                return;

            ChoiceButton button = (ChoiceButton)s;
            if (hot_ == null)
            {
                hot_ = button;
            }
            else
            {
                // True when the new button is in the same column as hot_.
                bool sameSides =
                    lhsButtons_.Contains(hot_) ? lhsButtons_.Contains(button) : rhsButtons_.Contains(button);
                
                if (sameSides == false)
                {
                    Connect(hot_, button);
                    hot_ = null;

                    SubmitIfDone(button, e);
                }
                else
                {
                    // A second press in the same column moves the waiting role to the new button.
                    // The old one is released first; if that release reaches Btn_Released, it only
                    // clears hot_, which the next line then overwrites.
                    hot_.TryRelease();
                    hot_ = button;
                }
            }
        }

        void SubmitIfDone(ChoiceButton lastPress, System.Windows.Forms.MouseEventArgs e)
        {
            // Nothing happens until the pair count reaches maxPairs_, for example at the fourth
            // link of a four-choice quiz.
            if (pairs_.Count < maxPairs_)
                return;

            int i;
            for (i = 0; i < 4; i++)
            {
                // Locking release keeps the player from breaking a link after the answer is sent.
                lhsButtons_[i].CanRelease = false;
                rhsButtons_[i].CanRelease = false;
            }

            // Pairs are built in left-column order, skipping hidden buttons, each as the left text
            // followed by its partner's text.
            List<Q線結Quiz.Pair> pairs = new List<Q線結Quiz.Pair>();
            foreach (ChoiceButton b in lhsButtons_)
            {
                if (b.Visible == false)
                    continue;

                ChoiceButton bb = FindPairPart(b);
                pairs.Add(new Q線結Quiz.Pair(b.Text, bb.Text));
            }

            Submit(pairs, lastPress.PointToScreen(e.Location));
        }

        private void Btn_Released(Object s, System.Windows.Forms.MouseEventArgs e)
        {
            if (suppressBtnEvents_)
                return;

            ChoiceButton button = (ChoiceButton)s;
            if (hot_ == null)
            {
                // With no button waiting, a released button is a linked one, so its pair is
                // removed and its partner is released too, leaving both free.
                ChoiceButton pair = FindPairPart(button);
                Disconnect(pair, button);

                suppressBtnEvents_ = true;
                pair.TryRelease();
                suppressBtnEvents_ = false;
            }
            else if (hot_ == button)
                hot_ = null;
            else
            {
                // Releasing a linked button while another is held breaks the old pair and, if the
                // sides differ, links the held button to it instead; on the same side the old
                // partner is released too.
                bool sameSides =
                    lhsButtons_.Contains(hot_) ? lhsButtons_.Contains(button) : rhsButtons_.Contains(button);
                // The released button is still linked to this partner until the next line removes
                // the pair.
                ChoiceButton pair = FindPairPart(button);
                Disconnect(button, pair);

                if (sameSides == false)
                {
                    suppressBtnEvents_ = true;
                    pair.TryRelease();
                    // The released button is pressed again so it stays shown as linked, now to
                    // hot_.
                    button.TryPress();
                    suppressBtnEvents_ = false;
                    Connect(hot_, button);
                    hot_ = null;
                }
                else
                {
                    // On the same side, hot_ keeps waiting and the released button stays released.
                    suppressBtnEvents_ = true;
                    pair.TryRelease();
                    suppressBtnEvents_ = false;
                }
            }
        }

        private void Connect(ChoiceButton b1, ChoiceButton b2)
        {
            if (b1 == null || b2 == null)
                throw new ArgumentException();
            if (b1 == b2)
                throw new ArgumentException();

            ConnectPair pair;
            // Connect and Disconnect both store the left-column button as Lhs, so a pair compares
            // equal whatever order its arguments come in.
            if (lhsButtons_.Contains(b1))
                pair = new ConnectPair(b1, b2);
            else
                pair = new ConnectPair(b2, b1);

            pairs_.Add(pair);
        }

        private void Disconnect(ChoiceButton b1, ChoiceButton b2)
        {
            if (b1 == null || b2 == null)
                throw new ArgumentException("Null argument");
            if (b1 == b2)
                throw new ArgumentException("Same arguments, cannot be a pair");

            ConnectPair pair;
            if (lhsButtons_.Contains(b1))
                pair = new ConnectPair(b1, b2);
            else
                pair = new ConnectPair(b2, b1);

            // List.Remove matches through ConnectPair.Equals, which compares the two buttons by
            // reference; a pair that was never connected raises an exception here.
            bool r = pairs_.Remove(pair);
            if (r == false)
                throw new Exception(string.Format("Pair {0}-{1} not removed", b1, b2));
        }

        private ChoiceButton FindPairPart(ChoiceButton b)
        {
            foreach (ConnectPair p in pairs_)
            {
                if (b == p.Lhs)
                    return p.Rhs;
                else if (b == p.Rhs)
                    return p.Lhs;
            }

            return null;
        }

        public void ClearLines()
        {
            // Only the links are dropped; hot_ and the buttons' pressed states are left as they
            // are.
            pairs_.Clear();
        }

        public override void Reset()
        {
            hot_ = null;
            pairs_.Clear();
            base.Reset();
        }

        public override void SetQuiz(Quiz quiz)
        {
            Q線結Quiz c = quiz as Q線結Quiz;
            if (c == null)
                throw new ArgumentException();

            // Both columns must hold the same number of choices; more than four makes the index
            // into the four-button lists fail.
            maxPairs_ = c.LhsChoices.Count;
            if (maxPairs_ != c.RhsChoices.Count)
                throw new ArgumentException();

            int i = 0;
            for (; i < c.LhsChoices.Count; i++)
            {
                lhsButtons_[i].Visible = true;
                rhsButtons_[i].Visible = true;
                lhsButtons_[i].Text = c.LhsChoices[i];
                rhsButtons_[i].Text = c.RhsChoices[i];
            }

            // Unused slots are hidden, and SubmitIfDone skips hidden left buttons.
            for (; i < 4; i++)
            {
                lhsButtons_[i].Visible = false;
                rhsButtons_[i].Visible = false;
            }
        }

        private void DoLayout()
        {
            // Buttons are 300 by 37.5 at a 47.5 step, so rows start at 20, 67.5, 115 and 162.5 and
            // the last ends at 200 in a 220-high console. The columns span 20 to 320 and 380 to
            // 680 of the 700-pixel width.
            Width = 700;
            Height = 220;
            CenterPosition = ConsoleBase.ConsoleCenterPosition;

            float x = 20;
            float y = 20;
            foreach (ChoiceButton b in lhsButtons_)
            {
                b.Location = new PointF(x, y);
                b.Size = new SizeF(300, 37.5f);
                y += 47.5f;
            }

            x = 380;
            y = 20;
            foreach (ChoiceButton b in rhsButtons_)
            {
                b.Location = new PointF(x, y);
                b.Size = new SizeF(300, 37.5f);
                y += 47.5f;
            }
        }

        internal override void OnRender(Device device, DX9::Sprite sprite)
        {
            base.OnRender(device, sprite);
            if (pairs_ == null || pairs_.Count == 0)
                return;

            // The sprite batch is flushed first so queued sprites are drawn before the render
            // state changes below.
            Game.Sprite.Flush();
            // Line
            Cull oldCull = Game.Device.RenderState.CullMode;

            Game.Device.RenderState.CullMode = Cull.None;
            Game.Device.RenderState.AlphaBlendEnable = true;
            // One/One blending adds the line texture onto what is already drawn.
            Game.Device.RenderState.SourceBlend = Blend.One;
            Game.Device.RenderState.DestinationBlend = Blend.One;
            Game.Device.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            Game.Device.SetTexture(0, ((SimpleTextureNode)Game.Textures[TextureID.Connect]).Texture);

            foreach (ConnectPair p in pairs_)
            {
                 CustomVertex.TransformedTextured[] line =
                    CreateLine(p.LineStart, p.LineEnd);

                // Eight vertices in a triangle strip give six triangles.
                Game.Device.DrawUserPrimitives(
                    PrimitiveType.TriangleStrip, 6, line);
            }

            Game.Device.RenderState.CullMode = oldCull;

            // The blend factors go back to ordinary alpha blending for later drawing.
            Game.Device.RenderState.SourceBlend = Blend.SourceAlpha;
            Game.Device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
        }

        /// <summary>
        /// 線のためのトライアングルストリップ用頂点列を生成する
        /// </summary>
        private CustomVertex.TransformedTextured[] CreateLine(Vector2 lhs, Vector2 rhs)
        {
            // With the DoLayout columns, the end lies 50 pixels right of the start (375 against
            // 325), so v.X is positive and Atan gives the line's direction.
            Vector2 v = rhs - lhs;

            double angle = Math.Atan(v.Y / v.X);

            CustomVertex.TransformedTextured[] vert
                = new CustomVertex.TransformedTextured[8];

            int p = 0;
            // Each end gets an outer vertex pair at radius 21.65063, set 3/4 π either side of the
            // line direction at the start and 1/4 π at the end, so they reach past the ends. Each
            // end also gets an inner pair at radius 12.5 at right angles, giving a band 25 pixels
            // wide. U runs 0, 0.25, 0.75, 1, so the first and last quarters of the texture cover
            // the end pieces.
            AddPoint(ref vert[p++], lhs, 21.65063f, angle - Math.PI * 3 / 4, 0, 0);
            AddPoint(ref vert[p++], lhs, 21.65063f, angle + Math.PI * 3 / 4, 0, 1);
            AddPoint(ref vert[p++], lhs, 12.5f, angle - Math.PI * 1 / 2, 0.25f, 0);
            AddPoint(ref vert[p++], lhs, 12.5f, angle + Math.PI * 1 / 2, 0.25f, 1);
            AddPoint(ref vert[p++], rhs, 12.5f, angle - Math.PI * 1 / 2, 0.75f, 0);
            AddPoint(ref vert[p++], rhs, 12.5f, angle + Math.PI * 1 / 2, 0.75f, 1);
            AddPoint(ref vert[p++], rhs, 21.65063f, angle - Math.PI * 1 / 4, 1, 0);
            AddPoint(ref vert[p++], rhs, 21.65063f, angle + Math.PI * 1 / 4, 1, 1);

            return vert;
        }

        private void AddPoint(ref CustomVertex.TransformedTextured vert, Vector2 pt, float r, double angle, float u, float v)
        {
            // Offsets pt by r along angle; z 0 and rhw 1 make a screen-space vertex.
            float x = pt.X + r * (float)Math.Cos(angle);
            float y = pt.Y + r * (float)Math.Sin(angle);
            vert = new CustomVertex.TransformedTextured(x, y, 0, 1, u, v);
        }

        private class ConnectPair
        {
            /// <summary>
            /// Gap in pixels between a button's edge and the end of its line.
            /// </summary>
            private const float LineSpacing = 5;        // Pixels

            public ChoiceButton Lhs;
            public ChoiceButton Rhs;

            public ConnectPair(ChoiceButton lhs, ChoiceButton rhs)
            {
                Lhs = lhs;
                Rhs = rhs;
            }

            public override bool Equals(object obj)
            {
                ConnectPair pair = obj as ConnectPair;
                if (pair == null)
                    return false;

                return this.Lhs == pair.Lhs && this.Rhs == pair.Rhs;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public Vector2 LineStart
            {
                get
                {
                    // The line starts 5 pixels right of the left button's right edge, at the
                    // button's vertical middle.
                    RectangleF r = Lhs.AbsoluteBounds;
                    float x = r.X + r.Width + LineSpacing;
                    float y = r.Y + r.Height / 2;
                    return new Vector2(x, y);
                }
            }
            public Vector2 LineEnd
            {
                get
                {
                    // The line ends 5 pixels left of the right button's left edge, at the button's
                    // vertical middle.
                    RectangleF r = Rhs.AbsoluteBounds;
                    float x = r.X - LineSpacing;
                    float y = r.Y + r.Height / 2;
                    return new Vector2(x, y);
                }
            }

        }
    }
}
