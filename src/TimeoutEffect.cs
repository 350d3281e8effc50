/*
 * Splits the timeout texture into four quadrants and lays them side by side in one row. During
 * growth each piece fades in and drops into place in turn, and during the fade all four fade out
 * together. Begin fills tex_, OnGrow and OnFade set each piece's alpha and offset, and Shutdown
 * clears it.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QNA {
	public class TimeoutEffect : BaseEffect {
		private const TextureID ID = TextureID.Timeout;
		private const float Motion = 30;

		private struct Tex {
			internal Microsoft.DirectX.Direct3D.Texture Texture;
			internal Rectangle SrcRect;
			internal PointF Position;
			internal float OffsetY;
			internal float Alpha;

			internal void Draw() {
				if (Alpha == 0)
					return;

				PointF pos = Position;
				pos.Y += OffsetY;

				// Alpha計算
				int a = (int)(255 * Alpha);
				// Packs the alpha into the top byte of a white ARGB color; a stays in 0 to 255
				// while Alpha is in 0 to 1.
				int c = (a << 24) | 0xffffff;

				Game.Sprite.Draw2D(Texture, SrcRect, SizeF.Empty, pos, c);
			}
		}

		private Tex[] tex_;

		public override void Begin() {
			// TimeOut画像を分割して配置する
			Texture tex = ((SimpleTextureNode)Game.Textures[TextureID.Timeout]).Texture;
			int w, h;

			w = tex.GetLevelDescription(0).Width / 2;
			h = tex.GetLevelDescription(0).Height / 2;

			tex_ = new Tex[]{new Tex(), new Tex(), new Tex(), new Tex()};
			tex_[0].SrcRect = new Rectangle(0, 0, w, h);
			tex_[1].SrcRect = new Rectangle(w, 0, w, h);
			tex_[2].SrcRect = new Rectangle(0, h, w, h);
			tex_[3].SrcRect = new Rectangle(w, h, w, h);

			// 画面の真ん中に並べる
			PointF p = new PointF((800 - w * 4) / 2, (600 - h) / 2);
			for (int i = 0; i < 4; i++) {
				tex_[i].Texture = tex;
				tex_[i].Position = p;
				p.X += w;
			}

			base.Begin();
		}

		protected override void OnRender() {
			if (tex_ == null)
				return;

			foreach (Tex t in tex_)
				t.Draw();
		}

		protected override void OnGrow(float rate) {
			float progress;

			for (int i = 0; i < tex_.Length; i++) {
				// 0～0.25
				progress = (rate - 0.125f * i) / 0.25f;
				progress = Math.Min(1, Math.Max(0, progress));

				tex_[i].Alpha = progress;
				tex_[i].OffsetY = (1 - progress) * -Motion;
			}
		}

		protected override void OnFade(float rate) {
			for (int i = 0; i < tex_.Length; i++) {
				tex_[i].Alpha = 1 - rate;
				tex_[i].OffsetY = 0;
			}
		}

		public override void Shutdown() {
			tex_ = null;
			base.Shutdown();
		}
	}
}
