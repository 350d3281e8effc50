/*
 * Shows the current question in a framed panel until Clear is called. The constructor places a
 * frame and a padded, word-wrapped text component under this one, and OnResize keeps both at the
 * panel's size. ShowQuiz first calls Clear, so the previous quiz's board and textures are disposed
 * before new ones replace them. It then either builds a Board for エフ quizzes or sets the plain
 * text, and for キュ quizzes it also makes face textures and a matching solid. OnUpdate advances the
 * board each frame, and OnRender draws the board through the sprite and then the textured solid
 * directly on the device.
 */
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// 問題文の表示。The question is shown from ShowQuiz until Clear; エフ quizzes draw it with a
    /// Board whose tiles slide back into the text, and キュ quizzes add the answer's letters on a
    /// turning solid below it.
    /// </summary>
    public class QuizDisplay : Component
    {
        /// <summary>
        /// Size handed to CubeLayerHelper.CreateFaces for each face.
        /// </summary>
        private static readonly Size FaceSize = new Size(128, 128);
        private Component frame_;
        private Component question_;
        private Board board_;
        /// <summary>
        /// faces_ and solid_ are set and cleared together, and solid_[i] is the triangle list drawn
        /// with faces_[i].
        /// </summary>
        private Texture[] faces_;
        private CustomVertex.PositionTextured[][] solid_;

        public QuizDisplay()
        {
            BackImageID = TextureID.QuizBack;

            frame_ = new Component();
            frame_.BackImageID = TextureID.QuizFrame;
            frame_.Parent = this;

            // The question is drawn over the frame.
            question_ = new Component();
            question_.FontID = FontID.Generic;
            question_.TextFormat = DrawTextFormat.Left | DrawTextFormat.Top | DrawTextFormat.WordBreak;
            question_.TextPadding = new System.Windows.Forms.Padding(20);
            question_.Parent = this;
        }

        protected override void OnResize()
        {
            base.OnResize();
            // Frame and question both cover the whole display, so the text padding alone sets how
            // far the text is inset.
            frame_.Size = Size;
            question_.Size = Size;
        }

        public void ShowQuiz(Quiz quiz)
        {
            Clear();
            // For エフ the question_.Text left null by Clear stays null, so only the board shows the
            // question.
            if (quiz.Format == QuizFormat.エフ)
            {
                RectangleF area = AbsoluteBounds;
                // The board gets the area plain text would use: the absolute bounds shrunk by the
                // 20 padding on each side. A 600×200 panel gives a 560×160 area offset by 20,20.
                area.Inflate(-question_.TextPadding.Left, -question_.TextPadding.Top);
                board_ = new Board();
                board_.Initialize(Game.Device, quiz.Question, Game.Fonts.GetGDIFont(FontID.Effect), area);
            }
            else
            {
                question_.Text = quiz.Question;
            }
            // キュ is not エフ, so its question text was set above and the solid is drawn in addition
            // to it.
            if (quiz.Format == QuizFormat.キュ)
            {
                faces_ = CubeLayerHelper.CreateFaces(quiz, Game.Device, FaceSize);
                // The solid gets one face per texture, so the render loop can pair faces and
                // textures by index.
                solid_ = CreateSolid(faces_.Length);
            }
        }

        public void Clear()
        {
            question_.Text = null;
            if (board_ != null)
            {
                board_.Dispose();
                board_ = null;
            }
            if (faces_ != null)
            {
                foreach (Texture t in faces_)
                    t.Dispose();
                faces_ = null;
                // solid_ is dropped with faces_ because it is only built alongside them and only
                // drawn while faces_ is set.
                solid_ = null;
            }
        }

        internal override void OnUpdate(GameTime time)
        {
            base.OnUpdate(time);
            // The board advances by the frame's elapsed time only while a エフ quiz is shown.
            if (board_ != null)
                board_.Update(time.Elapsed);
        }

        internal override void OnRender(Device device, Sprite sprite)
        {
            base.OnRender(device, sprite);
            // The board and solid are drawn after the base panel, and only while the display is
            // visible.
            if (!Visible)
                return;
            if (board_ != null)
                board_.Render(sprite);
            if (faces_ != null)
            {
                // Flushing draws the sprites batched so far before the device state and vertex
                // format change for the 3D draw.
                sprite.Flush();
                // Below the question, in the lower part of the display.
                CubeLayerHelper.RotateAxis(device, -8, -0.9f);
                // PositionTextured vertices carry no normals, so lighting is turned off and the
                // textures show unlit.
                device.RenderState.Lighting = false;
                device.VertexFormat = CustomVertex.PositionTextured.Format;
                for (int i = 0; i < faces_.Length; i++)
                {
                    device.SetTexture(0, faces_[i]);
                    // Each primitive takes three vertices: a triangle face is 1 primitive, and a
                    // square face's 6 vertices are 2.
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, solid_[i].Length / 3, solid_[i]);
                }
                // Unbinding the last face texture keeps it off whatever is drawn next on texture
                // stage 0.
                device.SetTexture(0, null);
            }
        }

        /// <summary>
        /// The faces of a tetrahedron (4), cube (6) or octahedron (8) around the origin, each a
        /// triangle list textured as CubeLayerHelper lays the face out: triangles with the apex at
        /// the top centre of the texture, squares over the whole texture.
        /// </summary>
        private static CustomVertex.PositionTextured[][] CreateSolid(int nFaces)
        {
            // Each entry holds one face's corners, three for a triangle or four for a square, and
            // the count picks the UV layout below.
            var faces = new List<Vector3[]>();
            if (nFaces == 4)
            {
                // These are four alternating corners of the cube (±1,±1,±1). Face i takes v[i],
                // v[i+1] and v[i+2] mod 4 and leaves out v[(i+3)%4], so face 3 is v3, v0, v1.
                Vector3[] v = { new Vector3(1, 1, 1), new Vector3(1, -1, -1), new Vector3(-1, 1, -1), new Vector3(-1, -1, 1) };
                for (int i = 0; i < 4; i++)
                    faces.Add(new Vector3[] { v[i], v[(i + 1) % 4], v[(i + 2) % 4] });
            }
            else if (nFaces == 6)
            {
                // Six squares in the order -X, +X, -Y, +Y, -Z, +Z. The axis coordinate is the sign
                // and the other two walk the corners, so axis 0, sign -1, k 0 gives (-1,-1,1).
                for (int axis = 0; axis < 3; axis++)
                {
                    for (int sign = -1; sign <= 1; sign += 2)
                    {
                        Vector3[] quad = new Vector3[4];
                        float[][] corners = { new float[] { -1, 1 }, new float[] { 1, 1 }, new float[] { 1, -1 }, new float[] { -1, -1 } };
                        for (int k = 0; k < 4; k++)
                        {
                            float[] c = { 0, 0, 0 };
                            c[axis] = sign;
                            c[(axis + 1) % 3] = corners[k][0];
                            c[(axis + 2) % 3] = corners[k][1];
                            quad[k] = new Vector3(c[0], c[1], c[2]);
                        }
                        faces.Add(quad);
                    }
                }
            }
            else
            {
                // Any count other than 4 or 6 builds the 8 octahedron faces. Bits 0, 1 and 2 of s
                // pick the signs of x, y and z, so s = 5 gives (0,1,0), (-1,0,0), (0,0,-1).
                for (int s = 0; s < 8; s++)
                {
                    float sx = (s & 1) == 0 ? 1 : -1, sy = (s & 2) == 0 ? 1 : -1, sz = (s & 4) == 0 ? 1 : -1;
                    faces.Add(new Vector3[] { new Vector3(0, sy, 0), new Vector3(sx, 0, 0), new Vector3(0, 0, sz) });
                }
            }

            var solid = new CustomVertex.PositionTextured[faces.Count][];
            for (int i = 0; i < faces.Count; i++)
            {
                Vector3[] f = faces[i];
                if (f.Length == 3)
                {
                    solid[i] = new CustomVertex.PositionTextured[] { Vertex(f[0], 0.5f, 0), Vertex(f[1], 1, 1), Vertex(f[2], 0, 1) };
                }
                else
                {
                    // A square is split along f[0]–f[2] into two triangles that share those
                    // corners and their UVs.
                    solid[i] = new CustomVertex.PositionTextured[] {
                        Vertex(f[0], 0, 0), Vertex(f[1], 1, 0), Vertex(f[2], 1, 1),
                        Vertex(f[0], 0, 0), Vertex(f[2], 1, 1), Vertex(f[3], 0, 1) };
                }
            }
            return solid;
        }

        private static CustomVertex.PositionTextured Vertex(Vector3 p, float u, float v)
        {
            return new CustomVertex.PositionTextured(p.X, p.Y, p.Z, u, v);
        }
    }
}
