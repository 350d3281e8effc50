/*
 * Splash banner for a short text. Begin draws Text centered on a horizontally graded bar into a
 * Direct3D texture of size_, and OnRender draws that texture centered on center_. While growing,
 * the banner slides down into place and fades in; while fading, it slides further down and fades
 * out. Text, size, font and colors must be set before Begin, since the texture is built only
 * there; Shutdown releases the texture and the font.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.DirectX.Direct3D;
using Font = System.Drawing.Font;

namespace QNA
{
    public class TextSplashEffect : BaseEffect
    {
        private const float MotionY = 50;
        private Texture texture_;
        private PointF center_ = new PointF(400, 300);
        private Size size_ = new Size(300, 50);
        private string text_;
        private Font font_ = new Font("MS UI Gothic", 14);
        private Color borderColor_ = Color.FromArgb(-2130706433);
        private Color centerColor_ = Color.FromArgb(-2147453989);
        private float offsetY_ = 0.0f;
        /// <summary>
        /// Sprite tint with alpha in the top byte and white in the rest, so the texture's own
        /// colors are kept.
        /// </summary>
        private int color_ = unchecked((int)0xFFFFFFFF);


        public TextSplashEffect() { }

        public TextSplashEffect(string text)
        {
            text_ = text;
        }


        #region Texture
        private Texture CreateTexture()
        {
            string text = text_;
            // A null Text is drawn as an empty string.
            if (string.IsNullOrEmpty(text))
                text = "";

            Rectangle rectAll = new Rectangle(Point.Empty, size_);
            using (Bitmap bmp = new Bitmap(size_.Width, size_.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // The black start and end colors are replaced by InterpolationColors: the
                    // border color at both edges and the center color across the middle 30% to 70%
                    // of the width.
                    LinearGradientBrush brush = new LinearGradientBrush(rectAll, Color.Black, Color.Black, 0.0f);
                    ColorBlend cb = new ColorBlend(4);
                    cb.Positions = new float[] { 0.0f, 0.3f, 0.7f, 1.0f };
                    cb.Colors = new Color[] { borderColor_, centerColor_, centerColor_, borderColor_ };
                    brush.InterpolationColors = cb;
                    g.FillRectangle(brush, rectAll);
                    brush.Dispose();
                    
                    // The text uses the border color's RGB at full opacity, even when the border
                    // color itself is translucent.
                    Color textColor = Color.FromArgb(255, borderColor_);
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    SolidBrush textBrush = new SolidBrush(textColor);
                    g.DrawString(text, font_, textBrush, rectAll, sf);
                    textBrush.Dispose();
                    sf.Dispose();
                }

                return new Texture(Game.Device, bmp, Usage.None, Pool.Managed);
            }
        }
        #endregion


        #region Properties
        public Size Size
        {
            get { return size_; }
            set { size_ = value; }
        }

        public PointF CenterPosition
        {
            get { return center_; }
            set { center_ = value; }
        }
        
        public string Text
        {
            get { return text_; }
            set { text_ = value; }
        }

        public Font Font
        {
            get { return font_; }
            set { font_ = value; }
        }

        public Color BorderColor
        {
            get { return borderColor_; }
            set { borderColor_ = value; }
        }

        public Color CenterColor
        {
            get { return centerColor_; }
            set { centerColor_ = value; }
        }
        #endregion


        #region Effect
        /// <summary>
        /// Each Begin builds the texture from the current property values.
        /// </summary>
        public override void Begin()
        {
            texture_ = CreateTexture();
            base.Begin();
        }


        /// <summary>
        /// Top-left corner is the center minus half the size, using integer halves, plus the
        /// vertical offset. With the defaults at offset 0: (400 - 150, 300 - 25) = (250, 275).
        /// </summary>
        protected override void OnRender()
        {
            PointF pos = center_;
            pos.X -= size_.Width / 2;
            pos.Y -= size_.Height / 2;
            pos.Y += offsetY_;
            Game.Sprite.Draw2D(texture_, Rectangle.Empty, SizeF.Empty, pos, color_);
        }


        protected override void OnGrow(float rate)
        {
            // At rate 0 the banner sits 50 above its resting place with alpha 0; at rate 1 it is
            // in place with alpha 255. Example: rate 0.5 gives offset -25 and alpha 127.
            offsetY_ = -MotionY * (1.0f - rate);
            color_ = ((int)(255 * rate) << 24) | 0x00FFFFFF;
        }


        protected override void OnFade(float rate)
        {
            // Mirror of OnGrow: at rate 1 the banner is 50 below its resting place with alpha 0,
            // and rate 0.5 gives +25 and alpha 127.
            offsetY_ = MotionY * rate;
            color_ = ((int)(255 * (1.0f - rate)) << 24) | 0x00FFFFFF;
        }


        /// <summary>
        /// Disposes the font too, including one assigned through Font, so the effect takes
        /// ownership of any font given to it.
        /// </summary>
        public override void Shutdown()
        {
            if (texture_ != null)
            {
                texture_.Dispose();
                texture_ = null;
            }
            if (font_ != null)
            {
                font_.Dispose();
                font_ = null;
            }
            base.Shutdown();
        }
        #endregion
    }
}
