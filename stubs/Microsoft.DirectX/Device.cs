// Stand-in for Managed DirectX 9, which cannot be had here: a device that draws pre-transformed 2D
// primitives, sprites and text onto an 800x600 System.Drawing back buffer and copies it onto the
// window. 3D state is kept and nothing 3D is drawn.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public class Device : IDisposable
    {
        Control window_;
        /// <summary>
        /// The back buffer here is always 800 by 600, whatever BackBufferWidth and BackBufferHeight
        /// say, whereas a Direct3D device sizes its back buffer from the presentation parameters.
        /// </summary>
        Bitmap back_ = new Bitmap(800, 600);
        Graphics graphics_;
        PresentParameters presentParams_;
        RenderStateManager renderState_ = new RenderStateManager();
        Transforms transform_ = new Transforms();
        LightsCollection lights_ = new LightsCollection();
        bool disposed_;

        public Device(int adapter, DeviceType deviceType, IntPtr renderWindowHandle, CreateFlags behaviorFlags,
            params PresentParameters[] presentationParameters)
        {
            window_ = Control.FromHandle(renderWindowHandle);
            presentParams_ = presentationParameters[0];
            graphics_ = Graphics.FromImage(back_);
            graphics_.InterpolationMode = InterpolationMode.NearestNeighbor;
            graphics_.PixelOffsetMode = PixelOffsetMode.Half;
            graphics_.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
        }

        internal Graphics Graphics { get { return graphics_; } }

        public RenderStateManager RenderState { get { return renderState_; } }
        public Transforms Transform { get { return transform_; } }
        public LightsCollection Lights { get { return lights_; } }
        public Material Material { get; set; }
        public VertexFormats VertexFormat { get; set; }
        public PresentParameters PresentationParameters { get { return presentParams_; } }
        public bool Disposed { get { return disposed_; } }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            // Flags, depth and stencil are ignored, and the whole buffer is cleared to the colour,
            // while Direct3D clears only the targets the flags name.
            graphics_.Clear(color);
        }

        public void BeginScene() { }

        public void EndScene() { }

        public void Present()
        {
            // The buffer is copied unscaled to the window's top-left corner, whereas a windowed
            // Direct3D present stretches it over the client area.
            using (Graphics g = window_.CreateGraphics())
            {
                g.DrawImageUnscaled(back_, 0, 0);
            }
        }

        /// <summary>
        /// A device here is never lost.
        /// </summary>
        public bool CheckCooperativeLevel(out int result)
        {
            result = 0;
            return true;
        }

        public void Reset(params PresentParameters[] presentationParameters)
        {
            // Only the parameters are stored; unlike Direct3D's Reset, the buffer size and
            // windowed mode stay as they were.
            presentParams_ = presentationParameters[0];
        }

        /// <summary>
        /// These three keep and draw nothing: a texture or stream source set here is ignored, and
        /// DrawPrimitives draws no primitives where Direct3D would draw from the buffer.
        /// </summary>
        public void SetTexture(int stage, Texture texture) { }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }

        /// <summary>
        /// Fills pre-transformed triangles in the mean of their vertex colours and draws line strips
        /// in the first vertex's colour; untransformed vertices draw nothing.
        /// </summary>
        public void DrawUserPrimitives(PrimitiveType primitiveType, int primitiveCount, object vertexStreamZeroData)
        {
            PointF[] p;
            int[] c;
            if (!CustomVertex.ToScreen(vertexStreamZeroData, out p, out c))
                return;
            if (primitiveType == PrimitiveType.LineStrip)
            {
                using (Pen pen = new Pen(Color.FromArgb(c[0])))
                    for (int i = 0; i < primitiveCount; i++)
                        graphics_.DrawLine(pen, p[i], p[i + 1]);
                return;
            }
            for (int i = 0; i < primitiveCount; i++)
            {
                int a, b, d;
                // Any other type, such as a point list that Direct3D would draw, ends drawing
                // here.
                if (primitiveType == PrimitiveType.TriangleFan) { a = 0; b = i + 1; d = i + 2; }
                else if (primitiveType == PrimitiveType.TriangleStrip) { a = i; b = i + 1; d = i + 2; }
                else if (primitiveType == PrimitiveType.TriangleList) { a = 3 * i; b = 3 * i + 1; d = 3 * i + 2; }
                else return;
                ColorValue mean = ColorOperator.Lerp(ColorOperator.Lerp(ColorValue.FromArgb(c[a]), ColorValue.FromArgb(c[b]), 0.5f),
                    ColorValue.FromArgb(c[d]), 1f / 3);
                if (mean.Alpha <= 0)
                    continue;
                using (SolidBrush brush = new SolidBrush(mean.ToColor()))
                    graphics_.FillPolygon(brush, new PointF[] { p[a], p[b], p[d] });
            }
        }

        /// <summary>
        /// Draws part of a bitmap tinted and faded by an ARGB colour.
        /// </summary>
        internal void DrawImage(Bitmap bitmap, RectangleF dest, Rectangle src, int argb)
        {
            if (argb == -1)
            {
                graphics_.DrawImage(bitmap, dest, src, GraphicsUnit.Pixel);
                return;
            }
            ColorValue cv = ColorValue.FromArgb(argb);
            ColorMatrix cm = new ColorMatrix();
            cm.Matrix00 = cv.Red;
            cm.Matrix11 = cv.Green;
            cm.Matrix22 = cv.Blue;
            cm.Matrix33 = cv.Alpha;
            using (ImageAttributes attrs = new ImageAttributes())
            {
                attrs.SetColorMatrix(cm);
                graphics_.DrawImage(bitmap, Rectangle.Round(dest), src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attrs);
            }
        }

        public void Dispose()
        {
            if (disposed_)
                return;
            graphics_.Dispose();
            back_.Dispose();
            disposed_ = true;
        }
    }

    public class PresentParameters
    {
        public bool Windowed;
        public int BackBufferWidth;
        public int BackBufferHeight;
    }

    public class RenderStateManager
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool Lighting { get; set; }
        public Cull CullMode { get; set; }
        public bool PointSpriteEnable { get; set; }
        public bool PointScaleEnable { get; set; }
        public float PointScaleA { get; set; }
        public float PointScaleB { get; set; }
        public float PointScaleC { get; set; }
        public float PointSize { get; set; }
    }

    public class Transforms
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
    }

    public class Light
    {
        public Color Diffuse { get; set; }
        public LightType Type { get; set; }
        public Vector3 Direction { get; set; }
        public bool Enabled { get; set; }
        public void Update() { }
    }

    public class LightsCollection
    {
        Light[] lights_ = new Light[8];

        public Light this[int index]
        {
            get
            {
                if (lights_[index] == null)
                    lights_[index] = new Light();
                return lights_[index];
            }
        }
    }

    public struct Material
    {
        public Color Diffuse { get; set; }
    }

    public class Direct3DXException : Exception { }

    public enum ResultCode { DeviceLost = unchecked((int)0x88760868), DeviceNotReset = unchecked((int)0x88760869) }
    public enum DeviceType { Hardware = 1 }
    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20 }
    [Flags] public enum ClearFlags { Target = 1 }
    public enum Pool { Managed = 1 }
    [Flags] public enum Usage { None = 0 }
    public enum Filter { }
    public enum Blend { One = 2, SourceAlpha = 5, InvSourceAlpha = 6 }
    public enum Cull { None = 1 }
    public enum PrimitiveType { PointList = 1, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }
    [Flags] public enum VertexFormats { Position = 0x2, Transformed = 0x4, Diffuse = 0x40, Texture0 = 0, Texture1 = 0x100 }
    [Flags] public enum LockFlags { None = 0 }
    [Flags] public enum SpriteFlags { AlphaBlend = 0x10 }
    public enum LightType { Directional = 3 }
}
