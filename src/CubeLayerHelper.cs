/*
 * Builds one texture per answer character for a cube quiz, and sets world, view and projection
 * transforms for a tumbling view. CreateFaces pads or trims the answer, shuffles its characters
 * and picks a font by length. It then hands each character to CreateTexture, which draws it over
 * the background image, or plain white if the file is absent, and uploads it as a managed texture.
 */
using System;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.IO;

namespace QNA
{
    //CubeLayerから表示用の面の情報を取得する
    public class CubeLayerHelper
    {
        //CubeFace.pngという画像を元に描くよ。
        public static Microsoft.DirectX.Direct3D.Texture[] CreateFaces(Quiz cubeQuiz, Device device, Size size)
        {
            if (cubeQuiz.Format != QuizFormat.キュ)
                throw new ArgumentException();

            string answer = cubeQuiz.Answer;
            // An answer of up to 4 characters pads to 4, and up to 6 pads to 6 with normal false.
            // Up to 8 pads to 8 and anything longer is cut to its first 8, both with normal true.
            // For example, "ABCDEFG" becomes "ABCDEFG " with normal true.
            bool normal;
            //答えが長かったらリサイズだ
            if (answer.Length <= 4)
            {
                while (answer.Length < 4)
                    answer += ' ';
                normal = true;
            }
            else if (answer.Length <= 6)
            {
                while (answer.Length < 6)
                    answer += ' ';
                normal = false;
            }
            else
            {
                if (answer.Length <= 8)
                {
                    while (answer.Length < 8)
                        answer += ' ';
                }
                else
                {
                    answer = answer.Substring(0, 8);
                }
                normal = true;
            }

            // Shuffling after padding lets the padding spaces land on any face.
            answer = QuizUtility.Shuffle(answer);

            FontID id = normal ? FontID.CubeFace_N : FontID.CubeFace_T;
            System.Drawing.Font font = Game.Fonts.GetGDIFont(id);

            Texture[] ret = new Texture[answer.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = CreateTexture(answer[i], device, size, font, normal);
            }
            return ret;
        }

		/// <summary>
		/// When the triangle flag is set, the text is limited to a bottom strip of height
		/// Height/√3, for example about 73.9 of 128 pixels starting near y 54.1. Otherwise the text
		/// is centred in the whole face.
		/// </summary>
		private static Texture CreateTexture(char c, Device d, Size sz, System.Drawing.Font f, bool triangle) {
			RectangleF rectF;
			if(triangle) {
				var height = (float)(1/Math.Sqrt(3))*sz.Height;
				rectF = new RectangleF(0, sz.Height - height, sz.Width, height);
			} else {
				rectF = new RectangleF(PointF.Empty, sz);
			}
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			using(Bitmap bitmap = new Bitmap(sz.Width, sz.Height)) {
				using(Graphics g = Graphics.FromImage(bitmap)) {
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
					if(File.Exists("Content/Texture/CubeFace.png")) {
						using(Bitmap background = new Bitmap("Content/Texture/CubeFace.png")) {
							g.DrawImage(background, new Rectangle(Point.Empty, sz));
						}
					} else {
						g.Clear(Color.White);
					}
					g.DrawString(c.ToString(), f, Brushes.White, rectF, format);
				}
				// The texture is created before the using block disposes the bitmap.
				return new Texture(d, bitmap, 0, Microsoft.DirectX.Direct3D.Pool.Managed);
			}
		}

        //モード1
        public static void RotateAxis(Device device, float distance, float lookatY)
        {
            // The axis swings around Y on a cycle driven by TickCount/250, while the angle is
            // TickCount/1000. Each call therefore builds its pose from the current clock rather
            // than accumulating.
            int time = Environment.TickCount;

            float timef = time / 250f,
                camtime = time / 1000f;

            Microsoft.DirectX.Matrix rotateYAxis = Microsoft.DirectX.Matrix.RotationAxis(
                new Microsoft.DirectX.Vector3((float)Math.Cos(timef), 1, (float)Math.Sin(timef)),
                camtime);
            Microsoft.DirectX.Vector3
                cameraPos = new Microsoft.DirectX.Vector3(0, 0, distance),
                cameraLook = new Microsoft.DirectX.Vector3(0, lookatY, 0),
                cameraUp = new Microsoft.DirectX.Vector3(0, 1, 0);
            device.Transform.World = rotateYAxis;
            device.Transform.View = Microsoft.DirectX.Matrix.LookAtLH(cameraPos, cameraLook, cameraUp);
            device.Transform.Projection = Microsoft.DirectX.Matrix.PerspectiveFovLH(
                (float)(Math.PI * 0.25),
                4.0f / 3,
                1.0f,
                100);
        }
    }
}
