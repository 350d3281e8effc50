/*
 * Draws a horizontal gauge and a ring effect with Direct3D pre-transformed vertices. Bar rebuilds
 * its vertex arrays in every OnUpdate from its bounds, Rate, Blink and Warn. OnRender only draws
 * what the last update produced, so nothing appears before the first update. The gauge is two
 * colored fans that split the box along a stepped line, with a black quad laid over its left part.
 * CircleEffect hands a fixed ring of vertex pairs to its base class and loads no texture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Text;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Keys = System.Windows.Forms.Keys;

using CO = Microsoft.DirectX.Direct3D.ColorOperator;

namespace QNA {

public class Bar : Component {

	float rate_;
	bool blink_;
	bool warn_;
	const float BlinkInterval = 1f; //[秒/回]

	/// <summary>
	/// These arrays are rebuilt on each OnUpdate; vUpper_ stays null until the first one, and
	/// OnRender uses that to skip drawing.
	/// </summary>
	CustomVertex.TransformedColored[] vUpper_;
	CustomVertex.TransformedColored[] vLower_;
	CustomVertex.TransformedColored[] vBlack_;

	int UpperSafe1 = Color.Blue.ToArgb();
	int UpperSafe2 = Color.LightBlue.ToArgb();
	int LowerSafe1 = Color.Navy.ToArgb();
	int LowerSafe2 = Color.Blue.ToArgb();

	/// <summary>
	/// The Warn colors replace the Safe set while Warn is true; the ...1 colors are the steady
	/// colors and the ...2 colors are the blink targets.
	/// </summary>
	int UpperWarn1 = unchecked((int)0xFFFF3030);
	int UpperWarn2 = Color.LightYellow.ToArgb();
	int LowerWarn1 = unchecked((int)0xFFA00000);
	int LowerWarn2 = Color.Yellow.ToArgb();

	public Bar()
	{
		// The built-in colors stay unless the settings carry a Bar section; Game.Settings must
		// already be loaded when a Bar is constructed.
		var setting = Game.Settings.Components.Bar;
		if (setting != null) {
			UpperSafe1 = setting.UpperSafe.Color1.ToArgb();
			UpperSafe2 = setting.UpperSafe.Color2.ToArgb();
			LowerSafe1 = setting.LowerSafe.Color1.ToArgb();
			LowerSafe2 = setting.LowerSafe.Color2.ToArgb();

			UpperWarn1 = setting.UpperWarn.Color1.ToArgb();
			UpperWarn2 = setting.UpperWarn.Color2.ToArgb();
			LowerWarn1 = setting.LowerWarn.Color1.ToArgb();
			LowerWarn2 = setting.LowerWarn.Color2.ToArgb();
		}
	}

	/// <summary>
	/// Share of the width left uncovered by the black quad: 1 shows the whole bar and 0 covers all
	/// of Width. The value is not clamped.
	/// </summary>
	public float Rate {
		get { return rate_; }
		set { rate_ = value; }
	}

	public bool Blink {
		get { return blink_; }
		set { blink_ = value; }
	}

	public bool Warn {
		get { return warn_; }
		set { warn_ = value; }
	}

	internal override void OnUpdate(GameTime time)
	{
		base.OnUpdate (time);

		var box = AbsoluteBounds;

		// dy is half the height, so the split line runs at 45 degrees from the top-right corner
		// down to mid-height, straight across, then at 45 degrees down to the bottom-left corner.
		float dy = box.Height / 2;
		Vector4[] middle = new Vector4[] {
			new Vector4(box.Right, box.Top, 0, 1),
			new Vector4(box.Right - dy, box.Top + dy, 0, 1),
			new Vector4(box.Left + dy, box.Top + dy, 0, 1),
			new Vector4(box.Left, box.Bottom, 0, 1),
		};

		Vector4 top = new Vector4(box.Left, box.Top, 0, 1);
		Vector4 bottom = new Vector4(box.Right, box.Bottom, 0, 1);
		int topColor, bottomColor;

		if (!blink_) {
			if (!warn_) {
				topColor = UpperSafe1;
				bottomColor = LowerSafe1;
			}
			else {
				topColor = UpperWarn1;
				bottomColor = LowerWarn1;
			}
		}
		else {
			// lambda is the phase within one BlinkInterval, folded so it climbs from 0 to 0.5 and
			// falls back. At a Total of 3.7 the phase is 0.7, and lambda becomes 0.3. It never
			// exceeds 0.5.
			float lambda = time.Total % BlinkInterval / BlinkInterval;
			if (lambda > 0.5f) {
				lambda = 1f - lambda;
			}
			int us1, us2, ls1, ls2;
			if (!warn_) {
				us1 = UpperSafe1;
				us2 = UpperSafe2;
				ls1 = LowerSafe1;
				ls2 = LowerSafe2;
			}
			else {
				us1 = UpperWarn1;
				us2 = UpperWarn2;
				ls1 = LowerWarn1;
				ls2 = LowerWarn2;
			}
			topColor = ColorOperator.Lerp(us1, us2, lambda);
			bottomColor = ColorOperator.Lerp(ls1, ls2, lambda);
		}

		// The upper fan pivots on the top-left corner and sweeps along the split line, filling the
		// region above it. The lower fan pivots on the bottom-right corner and walks the same line
		// backwards for the region below.
		vUpper_ = new CustomVertex.TransformedColored[] {
			new CustomVertex.TransformedColored(top, topColor),
			new CustomVertex.TransformedColored(middle[0], topColor),
			new CustomVertex.TransformedColored(middle[1], topColor),
			new CustomVertex.TransformedColored(middle[2], topColor),
			new CustomVertex.TransformedColored(middle[3], topColor),
		};

		vLower_ = new CustomVertex.TransformedColored[] {
			new CustomVertex.TransformedColored(bottom, bottomColor),
			new CustomVertex.TransformedColored(middle[3], bottomColor),
			new CustomVertex.TransformedColored(middle[2], bottomColor),
			new CustomVertex.TransformedColored(middle[1], bottomColor),
			new CustomVertex.TransformedColored(middle[0], bottomColor),
		};

		// x is the covered width measured from the left edge; with Width 200 and Rate 0.25, x is
		// 150 and the left 150 pixels are black.
		float x = Width * (1f - rate_);

		vBlack_ = new CustomVertex.TransformedColored[] {
			new CustomVertex.TransformedColored(box.X, box.Top, 0, 1, unchecked((int)0xFF000000)),
			new CustomVertex.TransformedColored(box.X + x, box.Top, 0, 1, unchecked((int)0xFF000000)),
			new CustomVertex.TransformedColored(box.X + x, box.Bottom, 0, 1, unchecked((int)0xFF000000)),
			new CustomVertex.TransformedColored(box.X, box.Bottom, 0, 1, unchecked((int)0xFF000000)),
		};
	}

	internal override void OnRender(Device device, Sprite sprite)
	{
		if (!Visible || !IsReallyVisible()) {
			return;
		}
		if (vUpper_ == null) {
			return;
		}

		// Pending sprite draws are flushed first so the bar lands on top of them. The texture
		// stage is cleared so the colored fans are not sampled with a leftover texture.
		sprite.Flush();

		device.SetTexture(0, null);
		device.VertexFormat = CustomVertex.TransformedColored.Format;
		device.DrawUserPrimitives(PrimitiveType.TriangleFan, 3, vUpper_);
		device.DrawUserPrimitives(PrimitiveType.TriangleFan, 3, vLower_);
		// The black quad is drawn last so it covers both fans.
		device.DrawUserPrimitives(PrimitiveType.TriangleFan, 2, vBlack_);

		base.OnRender(device, sprite);
	}

}

public class CircleEffect : BaseFixedVerticesEffect {

	/// <summary>
	/// Ring center and radii are in screen pixels. C is -1, the ARGB value 0xFFFFFFFF (opaque
	/// white), for every vertex.
	/// </summary>
	const float X = 400, Y = 300;

	const float InnerR = 200, OuterR = 250;

	const float Z = 0, W = 1;

	const int C = -1;

	const double StartAngle = -Math.PI / 4;

	const double EndAngle = StartAngle + 2 * Math.PI;

	const double StepAngle = 2 * Math.PI / 180.0;

	public CircleEffect()
	{
		// The mask keeps only the RGB bits of Crimson and drops the alpha byte.
		baseColor_ = Color.Crimson.ToArgb() & 0xFFFFFF;
	}

	protected override CustomVertex.TransformedColoredTextured[] CreateVertices()
	{
		var list = new List<CustomVertex.TransformedColoredTextured>();
		float cos, sin;
		float u, v, u2, v2;
		// Each pass adds an inner and an outer vertex at one angle, stepping 2 degrees from
		// StartAngle; after the loop, one more pair at EndAngle, a full turn later, closes the
		// ring. Inner vertices take texture coordinates on a circle of radius 0.5 around (0.5,
		// 0.5), and outer ones the same circle scaled by InnerR / OuterR, which is 0.8.
		for (double a = StartAngle; a < EndAngle; a += StepAngle) {
			cos = (float)Math.Cos(a);
			sin = (float)Math.Sin(a);
			u = cos / 2 + 0.5f;
			v = sin / 2 + 0.5f;
			u2 = cos / 2 * InnerR / OuterR + 0.5f;
			v2 = sin / 2 * InnerR / OuterR + 0.5f;
			list.Add(new CustomVertex.TransformedColoredTextured(X + InnerR * cos, Y + InnerR * sin, Z, W, C, u, v));
			list.Add(new CustomVertex.TransformedColoredTextured(X + OuterR * cos, Y + OuterR * sin, Z, W, C, u2, v2));
		}
		float cosEnd = (float)Math.Cos(EndAngle);
		float sinEnd = (float)Math.Sin(EndAngle);
		list.Add(new CustomVertex.TransformedColoredTextured(X + InnerR * cosEnd, Y + InnerR * sinEnd, Z, W, C, cosEnd, sinEnd));
		list.Add(new CustomVertex.TransformedColoredTextured(X + OuterR * cosEnd, Y + OuterR * sinEnd, Z, W, C, cosEnd, sinEnd));
		return list.ToArray();
	}

	/// <summary>
	/// No texture is loaded, so UnloadTexture has nothing to release.
	/// </summary>
	protected override Texture LoadTexture()
	{
		return null;
	}

	protected override void UnloadTexture(Texture t)
	{
	}

}

} // QNA
