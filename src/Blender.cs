/*
 * Holds one target color per VisualState and eases a current color toward the target of the state
 * passed to Blend, so callers draw with Current.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System;
using System.Windows.Forms;

namespace QNA {
	public class Blender {
		public static readonly ColorValue CvWhite = new ColorValue(1, 1, 1, 1);
		public static readonly ColorValue CvBlack = new ColorValue(0, 0, 0, 1);
		public static readonly ColorValue CvTransparentWhite = new ColorValue(1, 1, 1, 0);
		public static readonly ColorValue CvTransparentBlack = new ColorValue(0, 0, 0, 0);
		private ColorValue current_;
		private ColorValue[] colors_;

		public Blender() : this(CvWhite) {
		}

		public Blender(ColorValue cvDefault)
			: this(cvDefault, new ColorValue(0.5f, 0.5f, 0.5f, 0.75f), CvTransparentBlack) {
		}

		/// <summary>
		/// Every state gets the default color before Disabled and Hidden are overwritten; current_
		/// starts at the Hidden color, so the first Blend calls fade in from it.
		/// </summary>
		public Blender(ColorValue cvDefault, ColorValue cvDisabled, ColorValue cvHidden) {
			colors_ = new ColorValue[5];
			for (int i = 0; i < 5; i++) {
				colors_[i] = cvDefault;
			}
			colors_[(int)VisualState.Disabled] = cvDisabled;
			colors_[(int)VisualState.Hidden] = cvHidden;
			current_ = cvHidden;
		}

		public ColorValue Current {
			get { return current_; }
		}

		public void SetColor(VisualState s, ColorValue c) {
			colors_[(int)s] = c;
		}

		public ColorValue GetColor(VisualState s) {
			return colors_[(int)s];
		}

		public void Blend(VisualState state, float elapsedTime) {
			Blend(state, elapsedTime, 0.7f);
		}

		public void Blend(VisualState state, float elapsedTime, float rate) {
			ColorValue cv = colors_[(int)state];
			// Easing that does not depend on frame rate: with rate 0.7 and elapsedTime 1/30, step
			// is 1 - 0.7 = 0.3, closing 30% of the remaining gap; zero elapsed time gives step 0
			// and no change.
			float step = 1.0f - (float)Math.Pow(rate, 30 * elapsedTime);
			current_ = ColorOperator.Lerp(current_, cv, step);
		}
	}
}
