/*
 * Draws a rectangle over AbsoluteBounds with raw Direct3D primitives: a translucent fill first,
 * then an outline, each colored by its own blender. The blenders are registered in Blenders at
 * construction. The sprite batch is flushed before the device's render state is changed.
 * GetCheckedRadioButton searches the direct children for the selected RadioButton.
 */
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Windows.Forms;

namespace QNA
{
    /// <summary>
    /// A GroupBox is a generic container control used to visually group a collection of child controls. 
    /// </summary>
    public class GroupBox : Component
    {
        /// <summary>
        /// Outline color, an opaque blue by default.
        /// </summary>
        Blender border_;
        /// <summary>
        /// Fill color, the same blue at 0.1 alpha, so content behind stays visible.
        /// </summary>
        Blender center_;

        public GroupBox()
        {
            FontID = FontID.UI;
            TextFormat = DrawTextFormat.Left;
            // Places every text slot 10 pixels right of and 20 pixels above the box corner, so the
            // caption sits over the top edge.
            for (int i = 0; i < TextOffsets.Length; ++i)
            {
                TextOffsets[i] = new Point(10, -20);
            }

            border_ = new Blender(new ColorValue(0f, 0f, 0.7f));
            Blenders.Add(border_);

            center_ = new Blender(new ColorValue(0f, 0f, 0.7f, 0.1f));
            Blenders.Add(center_);
        }

        /// <summary>
        /// Returns current blender for border color.
        /// </summary>
        public Blender BorderColor { get { return border_; } }

        /// <summary>
        /// Returns current blender for color of inside.
        /// </summary>
        public Blender CenterColor { get { return center_; } }

        /// <summary>
        /// Creates array of vertices representing the box.
        /// </summary>
        CustomVertex.TransformedColored[] CreateVertices()
        {
            RectangleF bounds = AbsoluteBounds;
            float left = bounds.Left;
            float right = bounds.Right;
            float top = bounds.Top;
            float bottom = bounds.Bottom;
            // The fifth vertex repeats the first. The four-segment line strip needs it to close
            // the outline, while the two-triangle fan only uses the first four.
            var vertices = new CustomVertex.TransformedColored[]
            {
                new CustomVertex.TransformedColored(left, top, 0, 1, 0),
                new CustomVertex.TransformedColored(right, top, 0, 1, 0),
                new CustomVertex.TransformedColored(right, bottom, 0, 1, 0),
                new CustomVertex.TransformedColored(left, bottom, 0, 1, 0),
                new CustomVertex.TransformedColored(left, top, 0, 1, 0),
            };
            return vertices;
        }

        internal override void OnRender(Device device, Sprite sprite)
        {
            // Submits the sprites already queued, so they are drawn before the box and are not
            // affected by the render state set below.
            sprite.Flush();
            // Untextured, per-vertex colored, alpha-blended drawing, so the fill's low alpha shows
            // what lies beneath.
            device.RenderState.CullMode = Cull.None;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            device.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse;
            device.SetTexture(0, null);
            int vc;

            var vertices = CreateVertices();

            // The same vertex array is recolored and reused for both passes, fill first and
            // outline second, so the border is drawn on top.
            vc = center_.Current.ToArgb();
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i].Color = vc;
            }
            device.DrawUserPrimitives(PrimitiveType.TriangleFan, 2, vertices);

            vc = border_.Current.ToArgb();
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i].Color = vc;
            }
            device.DrawUserPrimitives(PrimitiveType.LineStrip, 4, vertices);

            // Base rendering runs only after the box has been drawn.
            base.OnRender(device, sprite);
        }

        /// <summary>
        /// Returns the first checked RadioButton among the direct children, or null if none is
        /// checked. Nested children are not searched.
        /// </summary>
        public RadioButton GetCheckedRadioButton()
        {
            foreach (var c in Children)
            {
                RadioButton r = c as RadioButton;
                if (r != null && r.Checked)
                {
                    return r;
                }
            }
            return null;
        }
    }
}
