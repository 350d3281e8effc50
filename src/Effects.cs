using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// A large cross over the screen centre, each stroke a band 60 wide built as vertex pairs every
    /// 8 pixels; the strip jumps from the first stroke to the second through degenerate triangles.
    /// </summary>
    public class CrossEffect : BaseFixedVerticesEffect
    {
        const float X = 400, Y = 300;

        const float HalfLength = 220, HalfWidth = 30, Step = 8;

        public CrossEffect()
        {
            baseColor_ = Color.RoyalBlue.ToArgb() & 0xFFFFFF;
        }

        protected override CustomVertex.TransformedColoredTextured[] CreateVertices()
        {
            var list = new List<CustomVertex.TransformedColoredTextured>();
            // Down-right stroke first, then down-left.
            float[] dirs = { 1, -1 };
            foreach (float dir in dirs)
            {
                Vector2 d = Vector2.Normalize(new Vector2(dir, 1));
                Vector2 n = new Vector2(-d.Y, d.X) * HalfWidth;
                for (float t = -HalfLength; t <= HalfLength; t += Step)
                {
                    Vector2 p = new Vector2(X, Y) + d * t;
                    if (list.Count > 0 && t == -HalfLength)
                    {
                        // Repeats the last vertex and the first of the new stroke.
                        list.Add(list[list.Count - 1]);
                        list.Add(Vertex(p + n));
                    }
                    list.Add(Vertex(p + n));
                    list.Add(Vertex(p - n));
                }
            }
            return list.ToArray();
        }

        static CustomVertex.TransformedColoredTextured Vertex(Vector2 p)
        {
            return new CustomVertex.TransformedColoredTextured(p.X, p.Y, 0, 1, -1, 0, 0);
        }

        protected override Texture LoadTexture()
        {
            return null;
        }

        protected override void UnloadTexture(Texture t)
        {
        }
    }

    /// <summary>
    /// An explosion at CenterPosition: its image grows out from that point to twice its size and
    /// fades over GrowSpan.
    /// </summary>
    public class ExplosionEffect : BaseEffect
    {
        protected TextureID image_ = TextureID.Explosion;
        protected float maxScale_ = 2;
        protected float scale_;
        protected float alpha_;
        private PointF center_;

        public PointF CenterPosition
        {
            get { return center_; }
            set { center_ = value; }
        }

        protected override void OnGrow(float rate)
        {
            scale_ = maxScale_ * rate;
            alpha_ = 1 - rate;
        }

        protected override void OnFade(float rate)
        {
            alpha_ = 0;
        }

        protected override void OnRender()
        {
            TextureNode node = Game.Textures[image_];
            SizeF size = new SizeF(node.OriginalSize.Width * scale_, node.OriginalSize.Height * scale_);
            PointF pos = new PointF(center_.X - size.Width / 2, center_.Y - size.Height / 2);
            node.Draw(Game.Sprite, new RectangleF(pos, size), ((int)(255 * alpha_) << 24) | 0xFFFFFF);
        }
    }

    /// <summary>
    /// A magic circle at CenterPosition: it grows to its image size, stays and fades out.
    /// </summary>
    public class MagicEffect : ExplosionEffect
    {
        public MagicEffect()
        {
            image_ = TextureID.Magic;
            maxScale_ = 1;
        }

        protected override void OnGrow(float rate)
        {
            scale_ = maxScale_ * rate;
            alpha_ = 1;
        }

        protected override void OnFade(float rate)
        {
            scale_ = maxScale_;
            alpha_ = 1 - rate;
        }
    }
}
