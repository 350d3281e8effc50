/*
 * A check-box style button that joins every RadioButton under the same parent into one group.
 * Checked maps onto the base's pressed state. A click, or setting Checked to true, unchecks the
 * siblings before this button reports its own change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// ラジオボタン。A click checks it; checking one unchecks the other RadioButtons of the same
    /// parent. Every change of Checked raises CheckChanged.
    /// </summary>
    public class RadioButton : ButtonBase
    {
        public RadioButton()
        {
            IsPressButton = false;
            CanRelease = false;
            DefaultCanRelease = false;
            FontID = FontID.UI;
            TextFormat = DrawTextFormat.Left | DrawTextFormat.VerticalCenter | DrawTextFormat.SingleLine;
        }

        public event EventHandler CheckChanged;

        public bool Checked
        {
            get { return IsPressed; }
            set
            {
                // Returning on an unchanged value keeps the sibling loop from raising events for
                // buttons that are already unchecked.
                if (value == IsPressed)
                    return;
                // Siblings are unchecked first, each raising its own CheckChanged, before this
                // button's state changes and its own event fires.
                if (value)
                    UncheckOthers();
                IsPressed = value;
                OnCheckChanged();
            }
        }

        protected override void OnPress(MouseEventArgs mea)
        {
            base.OnPress(mea);
            UncheckOthers();
            // A click does not go through the Checked setter, so the siblings are unchecked and
            // the event is raised here.
            OnCheckChanged();
        }

        private void UncheckOthers()
        {
            if (Parent == null)
                return;
            foreach (Component c in Parent.Children)
            {
                RadioButton r = c as RadioButton;
                if (r != null && r != this)
                    r.Checked = false;
            }
        }

        protected virtual void OnCheckChanged()
        {
            if (CheckChanged != null)
                CheckChanged(this, EventArgs.Empty);
        }

        protected override void OnResize()
        {
            // The left padding tracks the height, so a button 20 high gets 25.
            base.OnResize();
            // The text starts beside the square box at the left.
            TextPadding = new Padding((int)Height + 5, 0, 0, 0);
        }

        internal override void OnRender(Device device, Sprite sprite)
        {
            if (Visible || DoShowHideEffect)
            {
                RectangleF box = AbsoluteBounds;
                // The box is a square as wide as the button is high, at its left edge, tinted with
                // the back colour.
                box.Width = box.Height;
                Game.Textures[TextureID.RadioBtnBox].Draw(sprite, box, BackColor.Current.ToArgb());
                // The check takes the text colour.
                if (Checked)
                    Game.Textures[TextureID.RadioBtnChk].Draw(sprite, box, ForeColor.Current.ToArgb());
            }
            base.OnRender(device, sprite);
        }
    }
}
