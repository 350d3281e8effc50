/*
 * Keeps a tree of rectangular components whose locations are relative to their parent, and draws
 * and updates them each frame. OnUpdate first works out the VisualState from visibility,
 * enablement, press and pointer flags, then moves every blender toward that state's colour and
 * recurses into the children. OnRender uses that state to pick the image and text offsets, draws
 * the back image and the text at the absolute bounds, then the children, then raises Render. The
 * static mouseDownComponent_ is shared by all components, so a mouse down followed by a mouse up
 * on the same component becomes one click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// 全コンポーネントのスーパークラス。A tree of rectangles in the parent's coordinates, drawn with a
    /// back image and a text whose colours blend toward the colour of the current VisualState.
    /// </summary>
    public class Component
    {
        /// <summary>
        /// Changed only through the Parent setter, which also updates both parents' child lists.
        /// </summary>
        private Component parent_;
        /// <summary>
        /// Index 0 is drawn first, so it lies beneath its siblings.
        /// </summary>
        private List<Component> children_ = new List<Component>();
        private PointF location_;
        private SizeF size_;
        private bool visible_ = true;
        private bool enabled_ = true;
        private bool isPressed_;
        private bool isMouseOver_;
        private bool doShowHideEffect_;
        /// <summary>
        /// Both states start as Hidden, so the first OnUpdate of a visible component moves from
        /// Hidden to its real state.
        /// </summary>
        private VisualState currState_ = VisualState.Hidden;
        private VisualState prevState_ = VisualState.Hidden;
        private Blender backColor_ = new Blender();
        private Blender foreColor_ = new Blender();
        /// <summary>
        /// OnUpdate blends only the blenders in this list, so a Blender must be in it to change
        /// colour.
        /// </summary>
        private List<Blender> blenders_ = new List<Blender>();
        private TextureID backImageID_ = TextureID._NumID;
        private string text_;
        private FontID fontID_ = FontID.None;
        private Padding textPadding_;
        private DrawTextFormat textFormat_ = DrawTextFormat.Center | DrawTextFormat.VerticalCenter;
        /// <summary>
        /// Both arrays have five entries and are indexed by (int)VisualState, from Normal (0) to
        /// Hidden (4).
        /// </summary>
        private Point[] textOffsets_ = new Point[5];
        private Point[] imageOffsets_ = new Point[5];

        /// <summary>
        /// The component that took the last mouse down; a mouse up on it is a click.
        /// </summary>
        private static Component mouseDownComponent_;

        /// <summary>
        /// Registers the two default blenders, so OnUpdate blends BackColor and ForeColor from the
        /// first frame.
        /// </summary>
        public Component()
        {
            blenders_.Add(backColor_);
            blenders_.Add(foreColor_);
        }

        #region Tree
        public Component Parent
        {
            get { return parent_; }
            // The component leaves its old parent's list before it joins the new one. Setting the
            // same parent again moves it to the end of the list, which draws it on top. Setting
            // null detaches it.
            set
            {
                if (parent_ != null)
                    parent_.children_.Remove(this);
                parent_ = value;
                if (parent_ != null)
                    parent_.children_.Add(this);
            }
        }

        /// <summary>
        /// In drawing order: later children are drawn on top.
        /// </summary>
        public List<Component> Children
        {
            get { return children_; }
        }

        /// <summary>
        /// Moving the component to index 0 draws it before, and so beneath, its siblings. A
        /// component without a parent is left as it is.
        /// </summary>
        public void SendToBack()
        {
            if (parent_ == null)
                return;
            parent_.children_.Remove(this);
            parent_.children_.Insert(0, this);
        }

        /// <summary>
        /// Loops over a copy, so the child list can change during the calls without breaking the
        /// enumeration. Children are disposed but not detached.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (Component c in children_.ToArray())
                c.Dispose();
        }
        #endregion

        #region Geometry
        public PointF Location
        {
            get { return location_; }
            // Subclasses lay out in OnMove. X and Y also set through here, so a change on one axis
            // raises it too.
            set
            {
                location_ = value;
                OnMove();
            }
        }

        public SizeF Size
        {
            get { return size_; }
            // OnResize is the hook that subclasses such as NumericUpdown use to place their own
            // children.
            set
            {
                size_ = value;
                OnResize();
            }
        }

        public float X
        {
            get { return location_.X; }
            set { Location = new PointF(value, location_.Y); }
        }

        public float Y
        {
            get { return location_.Y; }
            set { Location = new PointF(location_.X, value); }
        }

        public float Width
        {
            get { return size_.Width; }
            set { Size = new SizeF(value, size_.Height); }
        }

        public float Height
        {
            get { return size_.Height; }
            set { Size = new SizeF(size_.Width, value); }
        }

        public float Left { get { return X; } }
        public float Top { get { return Y; } }
        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }

        public PointF CenterPosition
        {
            get { return new PointF(X + Width / 2, Y + Height / 2); }
            // Uses the current size, so set Size first. For example, width 100, height 40 and
            // centre (200, 100) give Location (150, 80).
            set { Location = new PointF(value.X - Width / 2, value.Y - Height / 2); }
        }

        /// <summary>
        /// The bounds on the screen: the locations of all ancestors are added.
        /// </summary>
        public RectangleF AbsoluteBounds
        {
            get { return new RectangleF(PointToScreen(PointF.Empty), size_); }
        }

        /// <summary>
        /// Adds this component's location and that of every ancestor. For example, a parent at
        /// (100, 50) and a child at (10, 20) map the child's (5, 5) to (115, 75).
        /// </summary>
        public PointF PointToScreen(PointF p)
        {
            for (Component c = this; c != null; c = c.parent_)
            {
                p.X += c.location_.X;
                p.Y += c.location_.Y;
            }
            return p;
        }

        /// <summary>
        /// The inverse of PointToScreen. It gives a point relative to this component's origin,
        /// which is what Contains expects.
        /// </summary>
        public PointF PointToClient(PointF p)
        {
            PointF origin = PointToScreen(PointF.Empty);
            return new PointF(p.X - origin.X, p.Y - origin.Y);
        }

        /// <summary>
        /// The point is in this component's own coordinates.
        /// </summary>
        public bool Contains(PointF p)
        {
            // The test is half-open: the right and bottom edges are outside, and a zero-size
            // component contains no point.
            return 0 <= p.X && p.X < Width && 0 <= p.Y && p.Y < Height;
        }

        protected virtual void OnMove() { }

        protected virtual void OnResize() { }
        #endregion

        #region State
        public bool Visible
        {
            get { return visible_; }
            // The change shows in CurrState only at the next OnUpdate, which then reports Hidden,
            // also for every descendant.
            set { visible_ = value; }
        }

        public bool Enabled
        {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        public bool IsPressed
        {
            get { return isPressed_; }
            protected set { isPressed_ = value; }
        }

        /// <summary>
        /// True when this component and every ancestor are visible.
        /// </summary>
        public bool IsReallyVisible()
        {
            // A single hidden ancestor is enough to return false.
            for (Component c = this; c != null; c = c.parent_)
            {
                if (!c.visible_)
                    return false;
            }
            return true;
        }

        public object Tag { get; set; }

        public VisualState CurrState
        {
            get { return currState_; }
        }

        public VisualState PrevState
        {
            get { return prevState_; }
        }

        /// <summary>
        /// When true, a hidden component keeps drawing while its colours fade to the Hidden colour;
        /// when false, a hidden component and its children draw nothing.
        /// </summary>
        public bool DoShowHideEffect
        {
            // Choice_Click in SessionResultOverlay sets this on a whole tree before hiding its
            // root, so everything fades out instead of vanishing.
            get { return doShowHideEffect_; }
            set { doShowHideEffect_ = value; }
        }
        #endregion

        #region Appearance
        public Blender BackColor
        {
            get { return backColor_; }
            set
            {
                // Puts the new blender into the old one's slot, so the list keeps its order and
                // the old blender is no longer blended.
                blenders_[blenders_.IndexOf(backColor_)] = value;
                backColor_ = value;
            }
        }

        public Blender ForeColor
        {
            get { return foreColor_; }
            set
            {
                blenders_[blenders_.IndexOf(foreColor_)] = value;
                foreColor_ = value;
            }
        }

        /// <summary>
        /// Every blender of this component, BackColor and ForeColor included.
        /// </summary>
        public List<Blender> Blenders
        {
            get { return blenders_; }
        }

        public TextureID BackImageID
        {
            get { return backImageID_; }
            set { backImageID_ = value; }
        }

        public string Text
        {
            get { return text_; }
            set { text_ = value; }
        }

        public FontID FontID
        {
            get { return fontID_; }
            set { fontID_ = value; }
        }

        public Padding TextPadding
        {
            get { return textPadding_; }
            set { textPadding_ = value; }
        }

        public DrawTextFormat TextFormat
        {
            get { return textFormat_; }
            set { textFormat_ = value; }
        }

        /// <summary>
        /// One offset per VisualState.
        /// </summary>
        public Point[] TextOffsets
        {
            get { return textOffsets_; }
        }

        public Point[] ImageOffsets
        {
            get { return imageOffsets_; }
        }
        #endregion

        #region Update and render
        /// <summary>
        /// Passed to every Blend call in OnUpdate; subclasses can override it to blend at another
        /// rate.
        /// </summary>
        protected virtual float GetBlendingRate()
        {
            return 0.7f;
        }

        internal virtual void OnUpdate(GameTime time)
        {
            // Saving the old state first lets CurrState and PrevState show a change that happened
            // during this frame.
            prevState_ = currState_;
            // The first match wins: hidden, disabled, pressed, pointer over, normal. For example,
            // a pressed button that is disabled reports Disabled.
            if (!IsReallyVisible())
                currState_ = VisualState.Hidden;
            else if (!enabled_)
                currState_ = VisualState.Disabled;
            else if (isPressed_)
                currState_ = VisualState.Pressed;
            else if (isMouseOver_)
                currState_ = VisualState.MouseOver;
            else
                currState_ = VisualState.Normal;

            float rate = GetBlendingRate();
            foreach (Blender b in blenders_)
                b.Blend(currState_, time.Elapsed, rate);

            // Children are updated after their parent and over a copy of the list, so handlers may
            // re-parent them during the call.
            foreach (Component c in children_.ToArray())
                c.OnUpdate(time);
        }

        public event EventHandler Render;

        internal virtual void OnRender(Device device, Sprite sprite)
        {
            // Only this component's own flag is checked. A component with DoShowHideEffect keeps
            // drawing while it is hidden, so its colours can fade toward the Hidden colour.
            if (!visible_ && !doShowHideEffect_)
                return;

            TextureNode image = Game.Textures[backImageID_];
            // The image is drawn only when a texture node is found for the ID and the back colour
            // is not fully transparent.
            if (image != null && backColor_.Current.Alpha != 0)
            {
                RectangleF r = AbsoluteBounds;
                // Offsets for each state, such as a shift while pressed, move only the drawn
                // image, not the bounds used for hit tests.
                r.Offset(imageOffsets_[(int)currState_]);
                image.Draw(sprite, r, backColor_.Current.ToArgb());
            }

            if (fontID_ != FontID.None && !string.IsNullOrEmpty(text_) && foreColor_.Current.Alpha != 0)
            {
                RectangleF abs = AbsoluteBounds;
                Point offset = textOffsets_[(int)currState_];
                // For example, bounds (100, 50, 200, 40), padding left and right 5, top and bottom
                // 2, and offset (1, 1) give the rectangle (106, 53, 190, 36).
                Rectangle r = new Rectangle(
                    (int)abs.X + textPadding_.Left + offset.X,
                    (int)abs.Y + textPadding_.Top + offset.Y,
                    (int)abs.Width - textPadding_.Horizontal,
                    (int)abs.Height - textPadding_.Vertical);
                Game.Fonts.GetD3DFont(fontID_).DrawText(sprite, text_, r, textFormat_, foreColor_.Current.ToArgb());
            }

            // Children come after this component's own image and text, so they are drawn over it;
            // Render is raised last, over all of them.
            foreach (Component c in children_.ToArray())
                c.OnRender(device, sprite);

            if (Render != null)
                Render(this, EventArgs.Empty);
        }
        #endregion

        #region Input
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseClick;
        public event EventHandler MouseLeave;
        public event KeyEventHandler KeyDown;

        internal virtual void OnMouseDown(MouseEventArgs e)
        {
            // Remembered for every component through one static field, so only the latest mouse
            // down counts.
            mouseDownComponent_ = this;
            if (MouseDown != null)
                MouseDown(this, e);
        }

        /// <summary>
        /// A mouse up on the component that took the last mouse down is also a click.
        /// </summary>
        internal virtual void OnMouseUp(MouseEventArgs e)
        {
            if (MouseUp != null)
                MouseUp(this, e);
            // A mouse up always raises MouseUp. It is also a click only when it lands on the
            // component that took the last mouse down.
            if (mouseDownComponent_ == this)
            {
                // Cleared before the click is raised, so one mouse down yields at most one click.
                mouseDownComponent_ = null;
                OnMouseClick(e);
            }
        }

        internal virtual void OnMouseClick(MouseEventArgs e)
        {
            if (MouseClick != null)
                MouseClick(this, e);
        }

        internal virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        internal virtual void OnMouseEnter()
        {
            // OnUpdate reads this flag, so MouseOver appears in CurrState from the next update.
            isMouseOver_ = true;
        }

        internal virtual void OnMouseLeave()
        {
            isMouseOver_ = false;
            if (MouseLeave != null)
                MouseLeave(this, EventArgs.Empty);
        }

        protected internal virtual void OnKeyDown(KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(this, e);
        }

        protected internal virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        protected internal virtual void OnKeyPress(KeyPressEventArgs e)
        {
        }
        #endregion
    }
}
