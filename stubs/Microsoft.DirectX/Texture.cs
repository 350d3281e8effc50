// Stand-in for Managed DirectX 9, which cannot be had here: textures hold a copy of their image;
// meshes and vertex buffers keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    public class Texture : IDisposable
    {
        Bitmap bitmap_;

        public Texture(Device device, Bitmap image, Usage usage, Pool pool)
        {
            bitmap_ = new Bitmap(image);
        }

        internal Bitmap Bitmap { get { return bitmap_; } }

        public SurfaceDescription GetLevelDescription(int level)
        {
            SurfaceDescription sd = new SurfaceDescription();
            sd.Width = bitmap_.Width;
            sd.Height = bitmap_.Height;
            return sd;
        }

        public void Dispose()
        {
            if (bitmap_ != null)
                bitmap_.Dispose();
            bitmap_ = null;
        }
    }

    public struct SurfaceDescription
    {
        public int Width;
        public int Height;
    }

    public static class TextureLoader
    {
        /// <summary>
        /// Width, height, mip levels, format, filters and colorKey are all ignored, whereas D3DX
        /// would, among other things, make pixels of the colorKey colour transparent.
        /// </summary>
        public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels,
            Usage usage, int format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            using (Bitmap image = new Bitmap(srcFile))
            {
                return new Texture(device, image, usage, pool);
            }
        }
    }

    public class Mesh : IDisposable
    {
        string text_;
        float extrusion_;

        public static Mesh TextFromFont(Device device, System.Drawing.Font font, string text, float deviation, float extrusion)
        {
            Mesh m = new Mesh();
            m.text_ = text;
            m.extrusion_ = extrusion;
            return m;
        }

        public void DrawSubset(int attributeID) { }

        public void Dispose() { }
    }

    public class VertexBuffer : IDisposable
    {
        GraphicsStream stream_ = new GraphicsStream();

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) { }

        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
        {
            return stream_;
        }

        public void Unlock() { }

        public void Dispose() { }
    }
}

namespace Microsoft.DirectX
{
    public class GraphicsStream
    {
        List<object> written_ = new List<object>();

        public void Write(object value)
        {
            written_.Add(value);
        }
    }
}
