// Stand-in for Managed DirectX 9, which cannot be had here: sprites and text drawn in call order
// onto the device's back buffer with System.Drawing.
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    public class Sprite : IDisposable
    {
        Device device_;

        public Sprite(Device device)
        {
            device_ = device;
        }

        /// <summary>
        /// The transform is only stored and Draw2D never applies it, unlike the library's Sprite,
        /// which transforms what it draws.
        /// </summary>
        public Matrix Transform { get; set; }

        public void Begin(SpriteFlags flags) { }

        public void End() { }

        public void Flush() { }

        /// <summary>
        /// Draws the source rectangle of the texture (Empty: all of it) at position, scaled to
        /// destinationSize (Empty: the source size), tinted and faded by the ARGB colour.
        /// </summary>
        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, SizeF destinationSize, PointF position, int color)
        {
            if (srcTexture == null || srcTexture.Bitmap == null || (uint)color >> 24 == 0)
                return;
            Rectangle src = srcRectangle.IsEmpty ? new Rectangle(Point.Empty, srcTexture.Bitmap.Size) : srcRectangle;
            SizeF size = destinationSize.IsEmpty ? (SizeF)src.Size : destinationSize;
            if (size.Width <= 0 || size.Height <= 0 || src.Width <= 0 || src.Height <= 0)
                return;
            device_.DrawImage(srcTexture.Bitmap, new RectangleF(position, size), src, color);
        }

        public void Dispose() { }
    }

    [Flags]
    public enum DrawTextFormat
    {
        Top = 0, Left = 0, Center = 0x1, Right = 0x2, VerticalCenter = 0x4, Bottom = 0x8, WordBreak = 0x10, SingleLine = 0x20
    }

    public enum FontQuality { ClearTypeNatural = 6 }

    public struct FontDescription
    {
        public string FaceName;
        public int Height;
        public int Weight;
        public bool IsItalic;
        public FontQuality Quality;
    }

    public class Font : IDisposable
    {
        Device device_;
        System.Drawing.Font font_;
        FontDescription description_;

        /// <summary>
        /// The description's Height is the font's em size in pixels at 96 dpi.
        /// </summary>
        public Font(Device device, System.Drawing.Font font)
        {
            device_ = device;
            description_.FaceName = font.Name;
            description_.Height = (int)Math.Round(font.SizeInPoints * 96 / 72);
            description_.Weight = font.Bold ? 700 : 400;
            description_.IsItalic = font.Italic;
            font_ = Create(description_);
        }

        public Font(Device device, FontDescription description)
        {
            device_ = device;
            description_ = description;
            font_ = Create(description);
        }

        static System.Drawing.Font Create(FontDescription d)
        {
            FontStyle style = (d.Weight >= 700 ? FontStyle.Bold : FontStyle.Regular) | (d.IsItalic ? FontStyle.Italic : FontStyle.Regular);
            // Height is used as the em size in pixels, whereas Direct3D treats a positive Height
            // as the character cell height, so text here comes out somewhat larger.
            return new System.Drawing.Font(d.FaceName, d.Height, style, GraphicsUnit.Pixel);
        }

        public FontDescription Description { get { return description_; } }

        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
        {
            return DrawText(sprite, text, rect, format, color.ToArgb());
        }

        /// <summary>
        /// Lays the text out in the rectangle, draws it unless the colour's alpha is 0 and returns
        /// the height of the laid-out text.
        /// </summary>
        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, int color)
        {
            if (string.IsNullOrEmpty(text) || font_ == null)
                return 0;
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = (format & DrawTextFormat.Center) != 0 ? StringAlignment.Center
                    : (format & DrawTextFormat.Right) != 0 ? StringAlignment.Far : StringAlignment.Near;
                sf.LineAlignment = (format & DrawTextFormat.VerticalCenter) != 0 ? StringAlignment.Center
                    : (format & DrawTextFormat.Bottom) != 0 ? StringAlignment.Far : StringAlignment.Near;
                if ((format & DrawTextFormat.WordBreak) == 0 || (format & DrawTextFormat.SingleLine) != 0)
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                Graphics g = device_.Graphics;
                SizeF size = g.MeasureString(text, font_, new SizeF(Math.Max(0, rect.Width), 0), sf);
                if ((uint)color >> 24 != 0 && rect.Width > 0 && rect.Height > 0)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(color)))
                        g.DrawString(text, font_, brush, rect, sf);
                }
                return (int)Math.Ceiling(size.Height);
            }
        }

        public void Dispose()
        {
            if (font_ != null)
                font_.Dispose();
            font_ = null;
        }
    }
}
