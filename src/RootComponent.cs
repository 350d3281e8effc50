/*
 * Top-level 800×600 component that, when a repeated background image is chosen, tiles it across
 * the screen tinted by the current back colour, then renders its children.
 */
using System; using System.Linq; using System.Text; using System.ComponentModel; using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace QNA {
	public class RootComponent : Component {
		public RootComponent() {
			Size = new SizeF(800, 600);
		}

		/// <summary>
		/// _NumID means no background image.
		/// </summary>
		TextureID repeatedBack_ = TextureID._NumID;
		public TextureID RepeatedBackImageID {
			get {
				return repeatedBack_;
			}
			set {
				repeatedBack_ = value;
			}
		}

		internal override void OnRender(Microsoft.DirectX.Direct3D.Device device, Microsoft.DirectX.Direct3D.Sprite sprite) {
			if (repeatedBack_ != TextureID._NumID) {
				if (BackColor.Current.Alpha != 0) {
					TextureNode back = Game.Textures[repeatedBack_];
					RectangleF rect = new RectangleF(PointF.Empty, back.OriginalSize);
					int c = BackColor.Current.ToArgb();
					// Rows and columns step by the texture's original size from the top-left until
					// they pass 800×600, so edge copies may overhang. A back colour with zero
					// alpha skips the pass.
					while (rect.Y < 600) {
						rect.X = 0;
						while (rect.X < 800) {
							back.Draw(sprite, rect, c);
							rect.X += back.OriginalSize.Width;
						}
						rect.Y += rect.Height;
					}
				}
			}
			base.OnRender(device, sprite);
		}
	}
}
