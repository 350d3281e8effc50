/*
 * Plays a timed logo intro: extruded text meshes fly in front of an additive point-sprite field, a
 * white layer fades in with a caption, and then title text appears. Initialize builds the meshes,
 * fonts and random sprite buffer and stamps the start time. Render derives everything from the
 * time elapsed since then. Update asks for the title scene once ended_ is set, either by the
 * timeline or by a left click, Return or Space; those inputs also shut the screen down so Render
 * stops drawing.
 */
using System;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace QNA
{
    public class LogoSplashScreen : Screen
    {
        /// <summary>
        /// Sprite positions are picked uniformly inside this 60-unit cube centred on the origin.
        /// </summary>
        static readonly Microsoft.DirectX.Vector3 RangeMin = new Microsoft.DirectX.Vector3(-30, -30, -30);
        static readonly Microsoft.DirectX.Vector3 RangeMax = new Microsoft.DirectX.Vector3(30, 30, 30);
        const int NumberSprites = 1000;
        Mesh qna_, isnot_, adware_;
        Microsoft.DirectX.Direct3D.Texture texture_;
        VertexBuffer vBuf_;
        Microsoft.DirectX.Direct3D.Font font_;
        /// <summary>
        /// Timer total at the end of Initialize; Render subtracts it to get elapsed time.
        /// </summary>
        float timeStarted_;
        bool ended_ = false;

        public LogoSplashScreen():base()
        {
            Initialize();
        }

        /// <summary>
        /// texture_ comes from Game.Textures and is left alone here.
        /// </summary>
        public override void Shutdown()
        {
            qna_.Dispose();
            isnot_.Dispose();
            adware_.Dispose();
            vBuf_.Dispose();
            font_.Dispose();
            base.Shutdown();
        }

        public override void Render()
        {
            if (isShutdown_)
                return;
            float time = Game.Timer.Current.Total - timeStarted_;

            Device dev = Game.Device;

            Clear(Color.Black.ToArgb());

            // The camera backs away along -Z at time/0.2, so the first mesh shrinks over time. The
            // later meshes reuse that motion delayed by 1 and 2 time units and shift the look-at
            // target, which moves each word on screen relative to the first.
            if (time < 5000)
            {
                dev.Transform.World = Microsoft.DirectX.Matrix.Identity;

                Microsoft.DirectX.Vector3
                    cameraPos = new Microsoft.DirectX.Vector3(0, 0, -(time / 0.2f)),
                    cameraLook = new Microsoft.DirectX.Vector3(0, 0, 0),
                    cameraUp = new Microsoft.DirectX.Vector3(0, 1, 0);
                dev.Transform.View = Microsoft.DirectX.Matrix.LookAtLH(cameraPos, cameraLook, cameraUp);

                dev.Transform.Projection = Microsoft.DirectX.Matrix.PerspectiveFovLH(
                    (float)(Math.PI * 0.25),
                    4.0f / 3,
                    1.0f,
                    100);


                // Sprites go first because DrawPointSprites turns lighting off; SetupLighting then
                // turns it back on for the meshes.
                DrawPointSprites();
                SetupLighting();
                qna_.DrawSubset(0);
                if (time > 1)
                {
                    cameraPos = new Microsoft.DirectX.Vector3(0, 0, -((time - 1) / 0.2f));
                    cameraLook = new Microsoft.DirectX.Vector3(0, 1, 0);
                    dev.Transform.View = Microsoft.DirectX.Matrix.LookAtLH(cameraPos, cameraLook, cameraUp);

                    isnot_.DrawSubset(0);
                }
                if (time > 2)
                {
                    cameraPos = new Microsoft.DirectX.Vector3(0, 0, -((time - 2) / 0.2f));
                    cameraLook = new Microsoft.DirectX.Vector3(1, 0, 0);
                    dev.Transform.View = Microsoft.DirectX.Matrix.LookAtLH(cameraPos, cameraLook, cameraUp);

                    adware_.DrawSubset(0);
                }
            }


            if (time > 3.5f)
            {
                // Alpha ramps from 0 to 1 over one unit after 3.5. For example, time 4 gives a =
                // 0.5, which puts 127 in the top byte for a half-transparent white layer. At a = 1
                // the shift reaches the sign bit and gives the int -1, which carries the same ARGB
                // bits.
                float v = (time - 3.5f) / 1.0f;
                float a = Math.Min(1, Math.Max(0, v));

                int col = ((int)(0xff * a) << 24) | 0xffffff;

                Clear(col);

                Rectangle r = new Rectangle(0, 0, 800, 600);
                DrawTextFormat f = DrawTextFormat.Bottom | DrawTextFormat.Right;
                Microsoft.DirectX.Direct3D.Font font = Game.Fonts.GetD3DFont(FontID.UI);

                font.DrawText(null, "nor malware", r, f, Color.Black);
            }

            if (time > 5){
                Rectangle r = new Rectangle(0, 0, 800, 600);
                DrawTextFormat f = DrawTextFormat.VerticalCenter | DrawTextFormat.Center;
                font_.DrawText(null, "QNA", r, f, Color.Black);
            }
            if (time > 6.5f)
            {
                ended_ = true;
            }
        }

        public override int Update()
        {
            base.Update();
            if (ended_)
            {
                return (int)SceneID.Title;
            }
            return 0;
        }

		/// <summary>
		/// font_ is built twice because its quality is set through a description: a first font is
		/// read, its quality changed, that font disposed, and a new one built from the edited
		/// description.
		/// </summary>
		private void Initialize() {
			using(var baseFont = new System.Drawing.Font("Arial Black", 36)) {
				qna_ = Microsoft.DirectX.Direct3D.Mesh.TextFromFont(Game.Device, baseFont, "QNA    is", 0.0f, 0.1f);
				isnot_ = Mesh.TextFromFont(Game.Device, baseFont, "Not", 0.0f, 0.1f);
				adware_ = Mesh.TextFromFont(Game.Device, baseFont, "Adware", 0.0f, 0.1f);
			}

			using(var font = new System.Drawing.Font("Times", 36)) {
				font_ = new Microsoft.DirectX.Direct3D.Font(Game.Device, font);
				var desc = font_.Description;
				desc.Quality = FontQuality.ClearTypeNatural;
				font_.Dispose();
				font_ = new Microsoft.DirectX.Direct3D.Font(Game.Device, desc);
			}
			{
				var diff = RangeMax - RangeMin;

				var random = new Random();
				{
					var vertices = new CustomVertex.PositionOnly[NumberSprites];
					var texNode = Game.Textures[TextureID.LightBall];
					texture_ = ((SimpleTextureNode)texNode).Texture;

					// The loop starts at 1, leaving vertex 0 at its default origin;
					// DrawPointSprites draws it alone as the large centre sprite.
					for (int i = 1; i < vertices.Length; ++i) {
						float x = (float)random.NextDouble() * diff.X + RangeMin.X;
						float y = (float)random.NextDouble() * diff.Y + RangeMin.Y;
						float z = (float)random.NextDouble() * diff.Z + RangeMin.Z;
						vertices[i] = new CustomVertex.PositionOnly(x, y, z);
					}

					vBuf_ = new VertexBuffer(typeof(CustomVertex.PositionOnly), NumberSprites, Game.Device, 0,
						VertexFormats.Position, Pool.Managed);
					vBuf_.Lock(0, 0, LockFlags.None).Write(vertices);
					vBuf_.Unlock();

					timeStarted_ = Game.Timer.Current.Total;
				}
			}
			// Skipping by input sets ended_ and shuts down at once, so Render returns early from
			// then on and the next Update moves to the title.
			root_.MouseClick += (s, e) => { if (e.Button == System.Windows.Forms.MouseButtons.Left) { ended_ = true; Shutdown(); } };
			root_.KeyDown += (s, e) => { if (e.KeyCode == System.Windows.Forms.Keys.Return ||
			 e.KeyCode == System.Windows.Forms.Keys.Space){ ended_ = true; Shutdown(); } };
		}

        private void SetupLighting()
        {
            Game.Device.Lights[0].Diffuse = Color.Silver;
            Game.Device.Lights[0].Type = LightType.Directional;
            Game.Device.Lights[0].Direction = new Microsoft.DirectX.Vector3(0, 5, 20);
            Game.Device.Lights[0].Enabled = true;
            Game.Device.Lights[0].Update();
            Game.Device.RenderState.Lighting = true;

            Material m = new Material();
            m.Diffuse = Color.Silver;
            Game.Device.Material = m;
        }

        private void DrawPointSprites()
        {
            Device dev = Game.Device;
            RenderStateManager rs = dev.RenderState;

            rs.Lighting = false;
            rs.PointSpriteEnable = true;
            // With scale factors A and B at zero and C at one, Direct3D divides point size by eye
            // distance, so sprites shrink as the camera pulls back.
            rs.PointScaleEnable = true;
            rs.PointScaleA = 0.0f;
            rs.PointScaleB = 0.0f;
            rs.PointScaleC = 1.0f;
            rs.PointSize = 0.5f;
            rs.AlphaBlendEnable = true;
            // One/One blending adds sprite colours onto the frame.
            rs.SourceBlend = Blend.One;
            rs.DestinationBlend = Blend.One;

            
            
            
            dev.VertexFormat = VertexFormats.Position;
            dev.SetTexture(0, texture_);
            dev.SetStreamSource(0, vBuf_, 0);
            dev.DrawPrimitives(PrimitiveType.PointList, 1, NumberSprites - 1);

            rs.PointSize = 20.0f;
            dev.DrawPrimitives(PrimitiveType.PointList, 0, 1);

            // Point sprites are turned off and standard alpha blending is restored so later draws
            // are unaffected; alpha blending itself stays on.
            rs.PointSpriteEnable = false;
            rs.SourceBlend = Blend.SourceAlpha;
            rs.DestinationBlend = Blend.InvSourceAlpha;
            dev.SetTexture(0, null);
            dev.SetStreamSource(0, null, 0);
        }

        /// <summary>
        /// Covers the whole 800x600 screen with a pretransformed quad of colour c, drawn as a
        /// two-triangle fan and blended by its alpha so it can fade rather than erase. Pending
        /// sprites are flushed first so they are drawn beneath the quad.
        /// </summary>
        private static void Clear(int c)
        {
            CustomVertex.TransformedColored[] verts = new CustomVertex.TransformedColored[]{
                new CustomVertex.TransformedColored(0, 0, 0, 1.0f, c),
                new CustomVertex.TransformedColored(800, 0, 0, 1.0f, c),
                new CustomVertex.TransformedColored(800, 600, 0, 1.0f, c),
                new CustomVertex.TransformedColored(0, 600, 0, 1.0f, c),
            };

            Game.Sprite.Flush();

            Game.Device.RenderState.AlphaBlendEnable = true;
            Game.Device.RenderState.SourceBlend = Blend.SourceAlpha;
            Game.Device.RenderState.DestinationBlend = Blend.InvSourceAlpha;

            Game.Device.SetTexture(0, null);

            Game.Device.VertexFormat = VertexFormats.Diffuse | VertexFormats.Texture0 | VertexFormats.Transformed;
            Game.Device.DrawUserPrimitives(PrimitiveType.TriangleFan, verts.Length - 2, verts);
        }
    }
}
