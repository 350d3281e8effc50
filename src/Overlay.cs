/*
 * Overlays are screens that run for a bounded time. Begin records the start time, and Update ends
 * the overlay once it is halted or its Timeout has passed. On ending it raises End, shuts down and
 * returns NextSceneID as the scene to move to. SessionResultOverlay shows the session's counts,
 * asks either Yes/No or OK, fades its whole tree out on a choice, and holds the scene change for
 * two seconds. BaseEffect splits an effect's life into delay, grow, stay and fade phases, with 0–1
 * rates. BaseFixedVerticesEffect reveals a prebuilt triangle strip with a fading head, and
 * ZSplashEffect builds a Z-shaped band drawn additively.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// Carries an answer object together with the point where the answering event happened.
    /// </summary>
    public class AnswerEventArgs : EventArgs
    {
        private object answer_;
        private PointF location_;
        public AnswerEventArgs(object answer, PointF eventLocation)
        {
            answer_ = answer;
            location_ = eventLocation;
        }

        public object Answer { get { return answer_; } }
        public PointF EventLocation { get { return location_; } }
    }

    /// <summary>
    /// A Screen with a start time, an optional timeout and a scene to go to when it ends. Begin
    /// must be called before the first Update, after NextSceneID has been set.
    /// </summary>
    public class Overlay : Screen
    {
        /// <summary>
        /// A start time that means Begin has not run yet.
        /// </summary>
        protected const float NotStarted = float.MinValue;

        bool halt_ = false;
        bool eventSent_ = false;
        /// <summary>
        /// With float.MaxValue the overlay never ends by time, only by Halt.
        /// </summary>
        float timeout_ = float.MaxValue;
        protected float startTime_ = NotStarted;
        /// <summary>
        /// A sentinel meaning that no next scene was chosen; Begin refuses to start while the field
        /// still holds it.
        /// </summary>
        int nextSceneID_ = unchecked((int)0xCAFEBABE);

        public float Timeout
        {
            get { return timeout_; }
            set { timeout_ = value; }
        }

        public int NextSceneID
        {
            get { return nextSceneID_; }
            set { nextSceneID_ = value; }
        }

        public virtual void Begin()
        {
            if (nextSceneID_ == unchecked((int)0xCAFEBABE))
            {
                throw new InvalidOperationException("NextID isn't set");
            }
            // Game time is used, so the timeout follows the timer's SpeedRate and stops while the
            // timer is stopped.
            startTime_ = Game.Timer.Current.Total;
        }
        public event EventHandler End;
        public virtual void Halt()
        {

            halt_ = true;
        }

        /// <summary>
        /// Halt wins at once. Otherwise the test is strict: with a start at 10 and a Timeout of 3,
        /// the overlay is still running at 13 and has ended at 13.01.
        /// </summary>
        protected internal virtual bool IsEnded()
        {
            if (halt_)
            {
                return true;
            }
            else if (timeout_ < Game.Timer.Current.Total - startTime_)
            {
                return true;
            }
            return false;
        }

        public override int Update()
        {
            // Update before Begin throws instead of timing from the NotStarted value.
            if (startTime_ == NotStarted) 
            { 
                throw new InvalidOperationException("not yet started"); 
            }
            base.Update();

            if (IsEnded())
            {
                OnEnd();
                // 0 (SceneID.NoChange) is returned while running. Once ended, each call returns
                // NextSceneID.
                return NextSceneID;
            }
            return 0;
        }

        protected virtual void OnEnd()
        {
            // eventSent_ keeps End from being raised again when later updates find the overlay
            // still ended.
            if (End != null && !eventSent_)
            {
                End(this, EventArgs.Empty);
                eventSent_ = true;
            }
            Shutdown();
        }
    }
    

    #region SessionResult
    /// <summary>
    /// Shows the session's correct and wrong counts and its rate. From ten wrong answers on, it
    /// offers Yes/No to retry the missed questions; otherwise it shows only OK.
    /// </summary>
    public class SessionResultOverlay : Overlay
    {
        GroupBox box_;
        Component mbox_;
        ChoiceButton yes_;
        ChoiceButton no_;
        ChoiceButton ok_;

        SessionResult res_;

        DialogResult dialogResult_;
        public DialogResult DialogResult
        {
            get { return dialogResult_; }
        }

        /// <summary>
        /// The screen area of the message text. The group box is this area grown by 20 on each
        /// side, (280, 230, 240, 160).
        /// </summary>
        static readonly Rectangle TextArea = new Rectangle(300, 250, 200, 120);

        /// <summary>
        /// The game time at which the first Update after a choice ran; NotStarted until then.
        /// </summary>
        float changed_ = NotStarted;

        public SessionResultOverlay(SessionResult res)
        {
            res_ = res;
            InitializeComponent();

            // {1,2} and {2,2} right-align the counts in two characters and n1 gives the rate one
            // decimal. For example, 7 correct, 12 wrong and 36.8 give " 7", "12" and "36.8%".
            string text = string.Format("正解数: {1,2}{0}誤答数: {2,2}{0}正解率: {3:n1}%", Environment.NewLine, res_.SuccCount, res_.FailCount, res_.Rate);

            string other_text = string.Format("{0}{0}間違えた問題をもう一度？", Environment.NewLine);
            // Twelve wrong answers add the retry question and show Yes and No; nine show only OK.
            if (res_.FailCount >= 10)
            {
                text += other_text;
                yes_.Visible = true;
                no_.Visible = true;
            }
            else
            {
                ok_.Visible = true;
            }
            mbox_.Text = text;

            // Setting ForeColor swaps the text blender in the Blenders list, so the new white
            // blender is the one OnUpdate blends.
            mbox_.ForeColor = new Blender(Blender.CvWhite);
            
        }

        /// <summary>
        /// With box_ at (280, 230, 240, 160) on screen, the 200x120 text sits 20 inside it. Buttons
        /// are 115x30, 10 below the box, at x = 520 − 115 = 405; Yes then moves to 405 − 115 − 10 =
        /// 280. No and OK share one place, and only one set becomes visible. The Hidden border
        /// colour is transparent, so the border also fades out.
        /// </summary>
        void InitializeComponent()
        {
            RectangleF rect = TextArea;
            rect.Inflate(20, 20);

            box_ = new GroupBox();
            box_.Size = rect.Size;
            box_.Location = rect.Location;
            box_.Parent = root_;
            box_.BorderColor.SetColor(VisualState.Normal, Blender.CvWhite);
            box_.BorderColor.SetColor(VisualState.MouseOver, Blender.CvWhite);
            box_.BorderColor.SetColor(VisualState.Pressed, Blender.CvWhite);
            box_.BorderColor.SetColor(VisualState.Disabled, new ColorValue(0.5f, 0.5f, 0.5f, 0.5f));
            box_.BorderColor.SetColor(VisualState.Hidden, Blender.CvTransparentBlack);

            mbox_ = new Component();
            mbox_.Size = TextArea.Size;
            mbox_.Parent = box_;
            mbox_.FontID = FontID.Generic;
            mbox_.TextFormat = DrawTextFormat.Left;
            mbox_.CenterPosition = new PointF(box_.Width / 2, box_.Height / 2);

            RectangleF box = box_.AbsoluteBounds;
            SizeF size = new SizeF((box.Width - 10) / 2, 30);
            PointF offset = new PointF(box.Right - size.Width, box.Bottom + 10);

            ChoiceButton[] buttons ={
                                        yes_ = new ChoiceButton(),
                                       no_ = new ChoiceButton(),
                                       ok_ = new ChoiceButton()
                                    };
            for (int i = 0; i < 3; ++i)
            {
                buttons[i].Location = offset;
                buttons[i].Size = size;
                buttons[i].Parent = root_;
                buttons[i].FontID = FontID.UI;
                buttons[i].MouseClick += Choice_Click;
                buttons[i].MouseLeave += (s, e) => ((ChoiceButton)s).TryRelease();
                buttons[i].MouseUp += (s, e) => { };
                buttons[i].Visible = false;
            }

            yes_.X = no_.Left - size.Width - 10;
            yes_.Text = "Yes";
            no_.Text = "No";
            ok_.Text = "OK";
        }

        /// <summary>
        /// Records which button was clicked and pauses eventMgr_, then starts the fade-out.
        /// </summary>
        void Choice_Click(object sender, MouseEventArgs e)
        {
            eventMgr_.Pause();

            if (sender == yes_)
            {
                dialogResult_ = DialogResult.Yes;
            }
            else if (sender == ok_)
            {
                dialogResult_ = DialogResult.OK;
            }
            else if (sender == no_)
            {
                dialogResult_ = DialogResult.No;
            }

            // The depth-first walk sets DoShowHideEffect on root_ and every descendant. Hiding
            // root_ then makes each of them Hidden through IsReallyVisible, while they keep
            // drawing as their colours fade.
            Stack<Component> stack = new Stack<Component>();
            stack.Push(root_);
            while (0 < stack.Count)
            {
                Component c = stack.Pop();
                c.DoShowHideEffect = true;
                foreach (Component c2 in c.Children)
                {
                    stack.Push(c2);
                }
            }
            root_.Visible = false;
            // The overlay ends at the next Update; Update then holds the returned scene.
            Halt();
        }
        

        /// <summary>
        /// On the first Update after a choice, base.Update has ended the overlay, but only the time
        /// is recorded. 0 is returned until more than 2 seconds of game time have passed, so the
        /// fade-out can play; then NextSceneID is returned. Before a choice, 0 is returned whatever
        /// base.Update reports.
        /// </summary>
        public override int Update()
        {
            int next = base.Update();

            if (DialogResult.None != dialogResult_)
            {
                // dwell on...
                if (NotStarted == changed_)
                {
                    changed_ = Game.Timer.Current.Total;
                }
                else if (changed_ + 2f < Game.Timer.Current.Total)
                {
                    return next;
                }
            }
            return 0;
        }
    }
    #endregion
    #region UI Effects
    /// <summary>
    /// The elapsed time since Begin picks a phase. The example on Update shows how.
    /// </summary>
    public abstract class BaseEffect : Overlay
    {
        float delay_ = 0;
        float grow_;
        float stay_;
        float fade_;
        bool visible_ = false;
        
        public float Delay
        {
            get { return delay_; }
            set { delay_ = value; }
        }
        public float GrowSpan
        {
            get { return grow_; }
            set { grow_ = value; }
        }
        public float StaySpan
        {
            get { return stay_; }
            set { stay_ = value; }
        }
        public float FadeSpan
        {
            get { return fade_; }
            set { fade_ = value; }
        }
        /// <summary>
        /// Ending right after the fade lets IsEnded stop the effect once the whole sequence has
        /// run.
        /// </summary>
        public void FitTimeout()
        {
            Timeout = delay_ + grow_ + stay_ + fade_;
        }

        /// <summary>
        /// For example, with Delay 0.5, GrowSpan 1, StaySpan 1 and FadeSpan 0.5: elapsed 1.0 calls
        /// OnGrow(0.5), 2.0 calls OnGrow(1), 2.75 calls OnFade(0.5), and 3.1 draws nothing. A zero
        /// GrowSpan or FadeSpan skips its branch, so there is no division by zero.
        /// </summary>
        public override int Update()
        {
            // Cleared first, so nothing is drawn on a frame where the effect has ended or is still
            // waiting.
            visible_ = false;
            int ret = base.Update();
            if (0 != ret)
            {
                return ret;
            }
            if (NotStarted == startTime_)
            {
                return 0;
            }

            visible_ = true;
            float elapsed = Game.Timer.Current.Total - startTime_;
            if (elapsed < delay_)
            {
                visible_ = false;
            }
            else if (elapsed < delay_ + grow_)
            {
                OnGrow((elapsed - delay_) / grow_);
            }
            else if (elapsed < delay_ + grow_ + stay_)
            {
                OnGrow(1f);
            }
            else if (elapsed < delay_ + grow_ + stay_ + fade_)
            {
                OnFade((elapsed - delay_ - grow_ - stay_) / fade_);
            }
            else
            {
                visible_ = false;
            }
            return 0;
        }

        public override void Render()
        {
            if (!visible_)
            {
                return;
            }

            base.Render();
            OnRender();
        }

        protected abstract void OnRender();
        protected abstract void OnGrow(float rate);
        protected abstract void OnFade(float rate);
    }

    /// <summary>
    /// Draws a triangle strip built once in Begin. During growth a leading part of the strip is
    /// drawn solid, with a fading head ahead of it; during fading the whole strip's alpha drops.
    /// </summary>
    public abstract class BaseFixedVerticesEffect : BaseEffect
    {
        /// <summary>
        /// Stays 0 until the first OnGrow, so OnRender draws nothing before growth starts.
        /// </summary>
        int nDrawnPrims_;
        protected CustomVertex.TransformedColoredTextured[] vertices_;
        Microsoft.DirectX.Direct3D.Texture texture_;
        protected int baseColor_ = 0x00FFFFFF;
        /// <summary>
        /// The share of the strip, ahead of the solid part, over which alpha falls from 255 to 0.
        /// </summary>
        protected float head_ = 0.05f;

        protected abstract CustomVertex.TransformedColoredTextured[] CreateVertices();
        protected abstract Microsoft.DirectX.Direct3D.Texture LoadTexture();
        protected abstract void UnloadTexture(Microsoft.DirectX.Direct3D.Texture t);

        /// <summary>
        /// The vertices exist before base.Begin records the start, so OnGrow has a strip to color
        /// on the first frame.
        /// </summary>
        public override void Begin()
        {
            // create...
            vertices_ = CreateVertices();

            // load tex
            texture_ = LoadTexture();

            base.Begin ();
        }

        protected override void OnRender()
        {
            if (0 >= nDrawnPrims_)
            {
                return;
            }

            ModifyRenderState();

            Game.Device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;
            Game.Device.SetTexture(0, texture_);
            // A strip of n triangles uses n + 2 vertices, so nDrawnPrims_ must stay at most
            // vertices_.Length − 2.
            Game.Device.DrawUserPrimitives(PrimitiveType.TriangleStrip, nDrawnPrims_, vertices_);
        }

        protected virtual void ModifyRenderState()
        {
            // Flushes queued sprite drawing before the blend state changes, so earlier sprites are
            // drawn with their own state. Then standard alpha blending is set.
            Game.Sprite.Flush();
            Game.Device.RenderState.AlphaBlendEnable = true;
            Game.Device.RenderState.SourceBlend = Blend.SourceAlpha;
            Game.Device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
        }

        /// <summary>
        /// For example, with 102 vertices (100 triangles) and rate 0.5: 50 triangles, lo = 52 and
        /// span = (int)(100 × 0.55) + 2 − 52 = 5. That gives 55 triangles: vertices 0–51 solid, and
        /// 52–56 with alpha 255, 204, 153, 102 and 51. At rate 1 the span is 0 and all 100
        /// triangles are solid.
        /// </summary>
        protected override void OnGrow(float rate)
        {
            nDrawnPrims_ = (int)((vertices_.Length - 2) * rate);

            int lo = nDrawnPrims_ + 2/*The second prim contributes*/;
            int span = (int)((vertices_.Length - 2) * Math.Min(1f, rate + head_)) + 2 - lo;
            // The triangle count covering the solid section plus the fading head.
            nDrawnPrims_ = lo + span - 2;

            // baseColor_ carries only RGB bits (0x00FFFFFF by default, and CrossEffect masks it
            // the same way), so the OR sets the alpha byte alone.
            int solid = unchecked((int)0xFF000000) | baseColor_;
            for (int i = 0; i < lo; ++i)
            {
                vertices_[i].Color = solid;
            }
            for (int i = lo; i < lo + span; ++i)
            {
                float t = (float)(i - lo) / span;
                uint alpha = (uint)(255 * (1 - t));
                vertices_[i].Color = unchecked((int)((alpha << 24) | baseColor_));
            }

        }

        /// <summary>
        /// Every vertex gets the same alpha; rate 0.5 gives (int)127.5 = 127. The drawn count stays
        /// as the last OnGrow left it.
        /// </summary>
        protected override void OnFade(float rate)
        {
            int alpha = (int)(255 * (1 - rate));
            int c = unchecked((int)((alpha << 24) | baseColor_));
            for(int i = 0; i < vertices_.Length; ++i)
            {
                vertices_[i].Color = c;
            }
        }

        public override void Shutdown()
        {
            // Gives the subclass its texture back before the base screen shuts down.
            UnloadTexture(texture_);
            base.Shutdown();
        }
    }
    public class ZSplashEffect : BaseFixedVerticesEffect
    {
        /// <summary>
        /// Uses the Beam texture from Game.Textures rather than creating one, so UnloadTexture has
        /// nothing to release.
        /// </summary>
        protected override Microsoft.DirectX.Direct3D.Texture LoadTexture()
        {
            TextureNode tn = Game.Textures[TextureID.Beam];
            return ((SimpleTextureNode)tn).Texture;
        }

        protected override void UnloadTexture(Microsoft.DirectX.Direct3D.Texture t)
        {
            
        }

        protected override void ModifyRenderState()
        {
            Game.Sprite.Flush();
            Game.Device.RenderState.AlphaBlendEnable = true;
            Game.Device.RenderState.SourceBlend = Blend.SourceAlpha;
            // A destination factor of One adds the beam's colour to what is already drawn, so the
            // band brightens the picture behind it.
            Game.Device.RenderState.DestinationBlend = Blend.One;
        }

        /// <summary>
        /// Builds a Z as one strip of vertex pairs. The first of each pair has v = 0 and the second
        /// v = 1, with u fixed at 0.5, so the texture's height spans the band's width. The band
        /// runs along the top, y 80 to 120, rightward to the top corner near (700, 100). It turns
        /// there and runs down the diagonal toward (100, 500). It turns again and runs along the
        /// bottom to x 804, just past the 800-wide screen. Steps are 3 pixels.
        /// </summary>
        protected override CustomVertex.TransformedColoredTextured[] CreateVertices()
        {
            // この実装は最低。なんだけど、楽しいのでOK。

            List<CustomVertex.TransformedColoredTextured> list = new List<CustomVertex.TransformedColoredTextured>();

            // いろんな定数のハードコードがシヌ

            Microsoft.DirectX.Vector2 unitTop = Microsoft.DirectX.Vector2.Normalize(new Microsoft.DirectX.Vector2(-600, 400));
            // A perpendicular to the diagonal; theta is the diagonal's angle from the horizontal,
            // atan(400 / 600).
            Microsoft.DirectX.Vector2 orthogonalTop = new Microsoft.DirectX.Vector2(unitTop.Y, -unitTop.X);
            double theta = Math.Atan(unitTop.Y / -unitTop.X);
            float len = 40 / (float)Math.Tan(theta / 2);
            float dx = len / 2;
            float dy = 20;

            // dx = len / 2 and dy = 20 place a1 and a2 on either side of the top corner, with a2
            // to the right by len; b1 and b2 are placed the same way around the bottom corner.
            Microsoft.DirectX.Vector2 a1 = new Microsoft.DirectX.Vector2(700 - dx, 100 + dy);
            Microsoft.DirectX.Vector2 a2 = new Microsoft.DirectX.Vector2(700 + dx, 100 - dy);
            Microsoft.DirectX.Vector2 b1 = new Microsoft.DirectX.Vector2(100 + dx, 500 - dy);
            Microsoft.DirectX.Vector2 b2 = new Microsoft.DirectX.Vector2(100 - dx, 500 + dy);

            // Points 40 along and against the perpendicular from a1 and b1; the diagonal section
            // runs between them.
            Microsoft.DirectX.Vector2 a3 = a1 + orthogonalTop * 40;
            Microsoft.DirectX.Vector2 b3 = b1 - orthogonalTop * 40;

            Microsoft.DirectX.Vector2 c1 = new Microsoft.DirectX.Vector2(0, a2.Y);
            Microsoft.DirectX.Vector2 c2 = new Microsoft.DirectX.Vector2(0, a1.Y);

            // Top band: the upper edge goes right to a2, while the lower edge stops at a1.X.
            while (c1.X < a2.X)
            {
                list.Add(new CustomVertex.TransformedColoredTextured(c1.X, c1.Y, 0, 1, -1, 0.5f, 0));
                list.Add(new CustomVertex.TransformedColoredTextured(c2.X, c2.Y, 0, 1, -1, 0.5f, 1));
                c1.X += 3;
                c2.X = Math.Min(c1.X, a1.X);
            }
            // Turns around a1: the outer point moves along the diagonal from a2 until it passes
            // a3.X, while a1 stays fixed.
            c1 = a2;
            c2 = a1;
            Microsoft.DirectX.Vector2 d = unitTop * 3; 
            while (c1.X > a3.X)
            {
                list.Add(new CustomVertex.TransformedColoredTextured(c1.X, c1.Y, 0, 1, -1, 0.5f, 0));
                list.Add(new CustomVertex.TransformedColoredTextured(c2.X, c2.Y, 0, 1, -1, 0.5f, 1));
                c1 += d;
            }
            // Diagonal section: both edges move in steps of 3 along unitTop until the second edge
            // passes b3.X.
            c1 = a3;
            while (c2.X > b3.X)
            {
                list.Add(new CustomVertex.TransformedColoredTextured(c1.X, c1.Y, 0, 1, -1, 0.5f, 0));
                list.Add(new CustomVertex.TransformedColoredTextured(c2.X, c2.Y, 0, 1, -1, 0.5f, 1));
                c1 += d;
                c2 += d;
            }
            // Turns around b1: b1 stays fixed while the other edge moves from b3 until it passes
            // b2.X.
            c1 = b1;
            c2 = b3;
            while (c2.X > b2.X)
            {
                list.Add(new CustomVertex.TransformedColoredTextured(c1.X, c1.Y, 0, 1, -1, 0.5f, 0));
                list.Add(new CustomVertex.TransformedColoredTextured(c2.X, c2.Y, 0, 1, -1, 0.5f, 1));
                c2 += d;
            }
            // Starts the bottom band: the lower edge moves right from b2 to b1.X.
            c2 = b2;
            while (c2.X < b1.X)
            {
                list.Add(new CustomVertex.TransformedColoredTextured(c1.X, c1.Y, 0, 1, -1, 0.5f, 0));
                list.Add(new CustomVertex.TransformedColoredTextured(c2.X, c2.Y, 0, 1, -1, 0.5f, 1));
                c2.X += 3;
            }
            // Bottom band: both edges move right together until the first edge reaches x 804.
            c2 = new Microsoft.DirectX.Vector2(b1.X, b2.Y);
            while (c1.X < 804)
            {
                list.Add(new CustomVertex.TransformedColoredTextured(c1.X, c1.Y, 0, 1, -1, 0.5f, 0));
                list.Add(new CustomVertex.TransformedColoredTextured(c2.X, c2.Y, 0, 1, -1, 0.5f, 1));
                c1.X += 3;
                c2.X += 3;
            }
            
            return list.ToArray();
        }

    }
    #endregion
}
