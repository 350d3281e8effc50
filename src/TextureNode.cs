/*
 * Defines drawable pieces of a texture and float padding. TextureNode fixes the contract: a
 * natural size, and a draw into a destination rectangle with a colour. SimpleTextureNode meets it
 * by passing its texture and source rectangle to Sprite.Draw2D, sized and placed by the rectangle.
 * PaddingF holds four edge insets, and its Horizontal and Vertical sums give the total width and
 * height they take.
 */
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// テクスチャの一部分。Draw scales it into the destination rectangle.
    /// </summary>
    public abstract class TextureNode
    {
        public abstract Size OriginalSize { get; }

        /// <summary>
        /// c goes on to Sprite.Draw2D as its colour argument, the ARGB value that tints and fades
        /// the piece.
        /// </summary>
        public abstract void Draw(Sprite s, RectangleF r, int c);
    }

    public class SimpleTextureNode : TextureNode
    {
        Texture texture_;
        Rectangle source_;

        public SimpleTextureNode(Texture texture, Rectangle source)
        {
            texture_ = texture;
            source_ = source;
        }

        public Texture Texture
        {
            get { return texture_; }
        }

        public override Size OriginalSize
        {
            get { return source_.Size; }
        }

        public override void Draw(Sprite s, RectangleF r, int c)
        {
            s.Draw2D(texture_, source_, r.Size, r.Location, c);
        }
    }

    public struct PaddingF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public PaddingF(float all) : this(all, all, all, all) { }

        public PaddingF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Horizontal
        {
            get { return Left + Right; }
        }

        public float Vertical
        {
            get { return Top + Bottom; }
        }
    }
}
