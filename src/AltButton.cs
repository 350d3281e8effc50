/*
 * Draws a state-tinted circle or cross mark on top of a two-image button. The constructor sets the
 * per-state colours and stops the button from releasing itself. OnRender draws the base button
 * first, then the mark, inset from the edges and shifted while pressed.
 */
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// 丸くしたり、丸じゃなくしたり出会う人にときめきを与えるボタン。
    /// </summary>
    public class AltButton: DualImageButton
    {
        public AltButton()
        {
            // The extra blender is kept in Blenders with the others and supplies the mark's tint
            // for each state; Pressed dims it to half grey at half alpha.
            Blenders.Add(topBlender_ = new Blender(Blender.CvWhite));
            topBlender_.SetColor(VisualState.Normal, new ColorValue(1, 1, 1, 0.9f));
            topBlender_.SetColor(VisualState.Pressed, new ColorValue(0.5f, 0.5f, 0.5f, 0.5f));
            BackColor.SetColor(VisualState.MouseOver, Blender.CvWhite);
            BackColor.SetColor(VisualState.Normal, new ColorValue(1, 1, 1, 0.4f));
            BackImageID = TextureID.BtnAlt1;
            CanRelease = false;
            DefaultCanRelease = false;
        }

        /// <summary>
        /// true で丸、false で丸じゃなくなります。
        /// </summary>
        public bool IsCircle { get { return isCircle_; } set { isCircle_ = value; } }

        private bool isCircle_ = true;

        internal override void OnRender(Device device, Sprite sprite)
        {
            base.OnRender(device, sprite);

            ColorValue c = topBlender_.Current;
            if (c.Alpha != 0) {
                TextureNode tn = Game.Textures[isCircle_ ? TextureID.Circle : TextureID.Cross];
                RectangleF dest = AbsoluteBounds;
                // Shrinks by a sixth of the size on each side, so a 60×60 button gets a centred
                // 40×40 mark.
                dest.Inflate(-dest.Width / 6, -dest.Height / 6);
                if (IsPressed)
                    dest.Offset(4, 4);
                tn.Draw(sprite, dest, topBlender_.Current.ToArgb());
            }
        }

        private Blender topBlender_;
    }
}
