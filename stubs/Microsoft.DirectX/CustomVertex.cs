// Stand-in for Managed DirectX 9, which cannot be had here: the vertex layouts the game fills.
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    public static class CustomVertex
    {
        public struct TransformedColored
        {
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;
            public float X, Y, Z, Rhw;
            public int Color;

            public TransformedColored(float x, float y, float z, float rhw, int color)
            {
                X = x; Y = y; Z = z; Rhw = rhw; Color = color;
            }

            public TransformedColored(Vector4 value, int color) : this(value.X, value.Y, value.Z, value.W, color) { }
        }

        public struct TransformedColoredTextured
        {
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
            public float X, Y, Z, Rhw;
            public int Color;
            public float Tu, Tv;

            public TransformedColoredTextured(float x, float y, float z, float rhw, int color, float u, float v)
            {
                X = x; Y = y; Z = z; Rhw = rhw; Color = color; Tu = u; Tv = v;
            }
        }

        /// <summary>
        /// In Managed DirectX each CustomVertex struct carries Format and StrideSize constants. In
        /// this stub, TransformedTextured and PositionOnly have no Format, and no struct has
        /// StrideSize.
        /// </summary>
        public struct TransformedTextured
        {
            public float X, Y, Z, Rhw, Tu, Tv;

            public TransformedTextured(float x, float y, float z, float rhw, float u, float v)
            {
                X = x; Y = y; Z = z; Rhw = rhw; Tu = u; Tv = v;
            }
        }

        public struct PositionOnly
        {
            public float X, Y, Z;

            public PositionOnly(float x, float y, float z)
            {
                X = x; Y = y; Z = z;
            }
        }

        public struct PositionTextured
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Texture1;
            public float X, Y, Z, Tu, Tv;

            public PositionTextured(float x, float y, float z, float u, float v)
            {
                X = x; Y = y; Z = z; Tu = u; Tv = v;
            }
        }

        /// <summary>
        /// Screen points and ARGB colours of pre-transformed vertices; vertices without a colour are
        /// white. False for untransformed vertices.
        /// </summary>
        internal static bool ToScreen(object vertices, out PointF[] points, out int[] colors)
        {
            points = null;
            colors = null;
            if (vertices is TransformedColored[])
            {
                var v = (TransformedColored[])vertices;
                Fill(v.Length, out points, out colors);
                for (int i = 0; i < v.Length; i++) { points[i] = new PointF(v[i].X, v[i].Y); colors[i] = v[i].Color; }
            }
            else if (vertices is TransformedColoredTextured[])
            {
                var v = (TransformedColoredTextured[])vertices;
                Fill(v.Length, out points, out colors);
                for (int i = 0; i < v.Length; i++) { points[i] = new PointF(v[i].X, v[i].Y); colors[i] = v[i].Color; }
            }
            else if (vertices is TransformedTextured[])
            {
                var v = (TransformedTextured[])vertices;
                Fill(v.Length, out points, out colors);
                for (int i = 0; i < v.Length; i++) { points[i] = new PointF(v[i].X, v[i].Y); colors[i] = -1; }
            }
            return points != null;
        }

        static void Fill(int n, out PointF[] points, out int[] colors)
        {
            points = new PointF[n];
            colors = new int[n];
        }
    }
}
