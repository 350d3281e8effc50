/*
 * Provides the shared press and release logic for on-screen buttons. Mouse-down toggles push
 * buttons, a completed click toggles check and radio buttons (chosen by IsPressButton), and a key
 * matching ListenKeys toggles either kind. Every change goes through TryPress or TryRelease, which
 * check visibility, enablement, hit-testing and the left button, flip IsPressed, and only then
 * raise Pressed or Released. CanRelease can block releasing, and Reset restores it from
 * DefaultCanRelease.
 */
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace QNA
{
    /// <summary>
    /// ボタンのスーパークラス。
    /// Press/Releaseなどを定義している。
    /// </summary>
    public abstract class ButtonBase : Component, IResettable
    {
        /// <summary>
        /// When false, TryRelease refuses every request, so a pressed button stays pressed until
        /// CanRelease is set again or Reset runs.
        /// </summary>
        private bool canRelease_ = true;
        // IsPressed = falseにリセットする時に参照する値
        private bool defaultCanRelease_ = true;
        /// <summary>
        /// Decides which mouse handler does the toggling: OnMouseDown when true, OnMouseClick when
        /// false.
        /// </summary>
        private bool isPressButton_ = true;    // 押す系だったら真(普通のボタン)、
                                               // チェックボタン/ラジオボタンでは偽
        
        public ButtonBase()
        {
            // The base colour is white. Per state, the text is faint white (alpha 0.3) normally,
            // nearly opaque on mouse-over and grey when pressed. Subclass constructors run after
            // this and may overwrite these entries.
            ForeColor = new Blender( Blender.CvWhite );
            ForeColor.SetColor(VisualState.Normal,    new ColorValue(1.0F, 1.0F, 1.0F, 0.3F));
            ForeColor.SetColor(VisualState.MouseOver, new ColorValue(1.0F, 1.0F, 1.0F, 0.9F));
            ForeColor.SetColor(VisualState.Pressed,   new ColorValue(0.5F, 0.5F, 0.5F, 0.9F));
        }

        /// <summary>
        /// 取得/設定する。IsPressedをfalseにできるかどうか。
        /// </summary>
        public bool CanRelease
        {
            get { return canRelease_; }
            set { canRelease_ = value; }
        }

        /// <summary>
        /// Reset後の$CanRelease$の値を取得/設定する
        /// </summary>
        public bool DefaultCanRelease
        {
            get { return defaultCanRelease_; }
            set { defaultCanRelease_ = value; }
        }

        /// <summary>
        /// ボタン(普通)=trueか、ラジオ/チェック=falseかを取得/設定する。
        /// </summary>
        public bool IsPressButton
        {
            get { return isPressButton_; }
            set { isPressButton_ = value; }
        }

        /// <summary>
        /// Hides the base property so outside code can read the state, but only this class and
        /// subclasses can set it.
        /// </summary>
        public new bool IsPressed
        {
            get { return base.IsPressed; }
            protected set { base.IsPressed = value; }
        }

        /// <summary>
        /// 試みる: IsPressedをtrueにする
        /// </summary>
        /// <param name="e">マウスイベントからもtrueになる時だけ使う</param>
        protected bool TryPress(MouseEventArgs e)
        {
            // All six conditions must pass. For example, a right-button press, a point outside
            // Contains or an already pressed button returns false with no state change and no
            // event.
            if (!Visible || !Enabled || IsPressed
                || !Contains(e.Location) || e.Button != MouseButtons.Left)
                return false;

            // 押した
            IsPressed = true;
            // The flag is set before OnPress, so Pressed handlers already see IsPressed as true.
            OnPress(e);
            return true;
        }

        /// <summary>
        /// 試みる: IsPressedをfalseにする
        /// </summary>
        /// <param name="e">マウスイベントからもfalseになる時だけ使う</param>
        protected bool TryRelease(MouseEventArgs e)
        {
            // 何があろうがダメ、知らない(CanReleaseがfalse）
            if (!canRelease_ ||  !Visible || !Enabled || !IsPressed
                || !Contains(e.Location) || e.Button != MouseButtons.Left)
                return false;

            // 離された
            IsPressed = false;
            // Released handlers run after the flag is cleared, so they see IsPressed as false.
            OnRelease(e);
            return true;
        }

        /// <summary>
        /// 試みる: IsPressedをtrueにする
        /// </summary>
        public bool TryPress()
        {
            // The location is in the button's own coordinates (half the width and height), not
            // CenterPosition.
            MouseEventArgs e = new MouseEventArgs(
                MouseButtons.Left, 1,
                (int)Width / 2, (int)Height / 2, 0);
            // Synthesises a left click at half the width and height so the hit and button checks
            // pass as for a real click. The visible, enabled and not-yet-pressed checks still
            // apply.
            return TryPress(e);
        }

        /// <summary>
        /// 試みる: IsPressedをfalseにする
        /// </summary>
        public bool TryRelease()
        {
            MouseEventArgs e = new MouseEventArgs(
                MouseButtons.Left, 1,
                (int)Width / 2, (int)Height / 2, 0);
            return TryRelease(e);
        }

        /// <summary>
        /// Clears IsPressed directly rather than through TryRelease, so no Released event is raised
        /// and CanRelease is ignored. CanRelease then returns to its default and Text is emptied.
        /// </summary>
        public virtual void Reset()
        {
            IsPressed = false;
            canRelease_ = defaultCanRelease_;
            Text = "";
        }

        /// <summary>
        /// ボタンを押された（マウス左ボタン押された）時に送られる
        /// </summary>
        public event MouseEventHandler Pressed;
        public event MouseEventHandler Released;
       
        /// <summary>
        /// Pressedイベントをトリガーする。
        /// </summary>
        /// <param name="mea">マウスイベントが発生した時のMouseEventArgs</param>
        protected virtual void OnPress(MouseEventArgs mea)
        {
            if (Pressed != null)
                Pressed(this, mea);
        }

        /// <summary>
        /// Releaseイベントをトリガーする。
        /// </summary>
        protected virtual void OnRelease(MouseEventArgs mea)
        {
            if (Released != null)
                Released(this, mea);
        }

        private Keys listenKeys_;
        /// <summary>
        /// 取得/設定する。マウスで押すことが出来、
        /// キーボードで操作する時にここで指定したキーが押されると発火する。
        /// </summary>
        public Keys ListenKeys
        {
            get { return listenKeys_; }
            set { listenKeys_ = value; }
        }

        /// <summary>
        /// Toggles through the parameterless tries, so the same checks apply as for a click at the
        /// centre.
        /// </summary>
        protected internal override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == listenKeys_)
            {
                if (IsPressed)
                    TryRelease();
                else
                    TryPress();
            }
        }

        /// <summary>
        /// The first mouse-down presses a push button. The next mouse-down on a pressed one
        /// releases it if CanRelease allows.
        /// </summary>
        internal override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if(!IsPressButton)
                return;
            if (IsPressed)
                TryRelease(e);
            else
                TryPress(e);
        }
        /// <summary>
        /// Push buttons return early here, so a single click never toggles them twice.
        /// </summary>
        internal override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (IsPressButton)
                return;
            if (IsPressed)
                TryRelease(e);
            else
                TryPress(e);
        }


        /// <summary>
        /// Returns 0.89 while the button is being shown or hidden, but only when DoShowHideEffect
        /// is on. Returns 0 whenever the state is Pressed, otherwise 0.85. The method is sealed, so
        /// every button uses these rates.
        /// </summary>
        protected sealed override float GetBlendingRate()
        {
            if (DoShowHideEffect)
                if (PrevState == VisualState.Hidden && CurrState != VisualState.Hidden
                  || PrevState != VisualState.Hidden && CurrState == VisualState.Hidden)
                    return 0.89F;
            if (CurrState == VisualState.Pressed)
                return 0.0F; // 押されている時はすぐに色を変える
            return 0.85F;
        }

        /// <summary>
        /// Returns the label, so a button appears as its text wherever it is formatted.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
