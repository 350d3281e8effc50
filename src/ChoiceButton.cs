/*
 * Defines the answer-choice button: a push button with a purple pressed background, white or black
 * text by state, and a separate shadow texture drawn beneath its face. Mouse-over and pressed
 * states shift the image and the text by the same fixed offsets.
 */
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace QNA
{
    /// <summary>
    /// 選択肢用ボタン
    /// </summary>
    public class ChoiceButton : ButtonBase
    {
        Blender shadowBlender_;

        public Blender ShadowColor
        {
            get { return shadowBlender_; }
        }

        public ChoiceButton()
        {
            ColorValue pressedBack = ColorValue.FromColor(Color.Purple);
            pressedBack.Alpha = 0.85F;
            this.BackColor.SetColor(VisualState.Pressed, pressedBack);
            this.BackColor.SetColor(VisualState.Normal, new ColorValue(1.0F, 1.0F, 1.0F, 0.3F));
            this.BackColor.SetColor(VisualState.MouseOver, new ColorValue(1.0F, 1.0F, 1.0F, 0.9F));
            FontID = FontID.Choice;
            // The shadow colour starts as white with alpha 0.15.
            shadowBlender_ = new Blender(new ColorValue(1.0F, 1.0F, 1.0F, 0.15F));
            Blenders.Add(shadowBlender_);
            // These entries replace the text colours set by the ButtonBase constructor, which runs
            // first.
            ForeColor.SetColor(VisualState.Normal,    Blender.CvWhite);
            ForeColor.SetColor(VisualState.MouseOver, Blender.CvBlack);
            ForeColor.SetColor(VisualState.Pressed,   Blender.CvWhite);
            // Mouse-over lifts the face one pixel left and two up, and pressed pushes it one right
            // and two down. The shadow is shifted by the same ImageOffsets.
            ImageOffsets[(int)VisualState.MouseOver  ] =
             TextOffsets[(int)VisualState.MouseOver  ] = new Point(-1, -2);
            ImageOffsets[(int)VisualState.Pressed    ] =
             TextOffsets[(int)VisualState.Pressed    ] = new Point(1, 2);
            BackImageID = TextureID.DxutBtnFore;
        }

        internal override void OnRender(Device device, Sprite sprite)
        {
            // The shadow is drawn before base.OnRender, so the face lands on top. A fully
            // transparent shadow is skipped.
            ColorValue scv = shadowBlender_.Current;

            // アルファが0以外の時は影を表示する
            if (scv.Alpha != 0F)
            {
                TextureNode bt = Game.Textures[TextureID.DxutBtnBack];
                RectangleF dr = AbsoluteBounds;
                dr.X += ImageOffsets[(int)(CurrState)].X;
                dr.Y += ImageOffsets[(int)(CurrState)].Y;
                bt.Draw(sprite, dr, shadowBlender_.Current.ToArgb());
            }

            base.OnRender(device, sprite);
        }
    }
}
