/*
 * Draws a texture as a nine-piece bordered frame, with corners kept at the padding size while the
 * edges and center stretch to fill the target. The source rectangle is cut into a 3x3 grid of
 * texture pieces, and at draw time the target rectangle is cut the same way. Both cuts use the
 * same row-major order (top row 0–2, middle 3–5, bottom 6–8), so piece i is drawn into cell i.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
public class BorderedTextureNode : TextureNode
{
	/// <summary>
	/// The nine pieces in Split's order; Draw reads indices 0 to 8, so the array must hold at least
	/// nine.
	/// </summary>
	TextureNode[] split9_;
	PaddingF destPadding_;

	public BorderedTextureNode(TextureNode[] nodes, PaddingF destPadding)
	{
		split9_ = nodes;
		destPadding_ = destPadding;
	}

	public BorderedTextureNode(Texture texture, Rectangle srcRect, Padding srcPadding, PaddingF destPadding)
	{
		// split into 9
		Rectangle[] tmp = Split(srcRect, srcPadding);
		split9_ = new TextureNode[9];
		for (int i = 0; i < 9; ++i)
		{
			split9_[i] = new SimpleTextureNode(texture, tmp[i]);
		}

		destPadding_ = destPadding;
	}

	public PaddingF DestPadding
	{
		set
		{
			destPadding_ = value;
		}
		get
		{
			return destPadding_;
		}
	}

	public override Size OriginalSize
	{
		get
		{
			// Adds the sizes along the diagonal: a 10x5 corner, an 80x40 center and a 10x5 corner
			// give 100x50.
			Size topLeft = split9_[0].OriginalSize;
			Size middle = split9_[4].OriginalSize;
			Size bottomRight = split9_[8].OriginalSize;
			return topLeft + middle + bottomRight;
		}
	}

	public override void Draw(Sprite s, RectangleF r, int c)
	{
		// When top plus bottom padding is taller than the target, top and bottom are shrunk to
		// fit; left and right stay unchanged.
		if (destPadding_.Vertical > r.Height)
		{
			// you have to compute split again
			if (r.Height == 0) return;
			int height = (int)r.Height;
			if (height == 0) return;
			// Example: top 10, bottom 10 and height 10 give mul 2, so top and bottom become 5 each
			// and the middle row gets 0. Height is truncated first, so 10.7 counts as 10.
			float mul = destPadding_.Vertical / height;
			if (mul == 0) return;
			PaddingF destPadding = new PaddingF(destPadding_.Left, destPadding_.Top / mul,
				destPadding_.Right, destPadding_.Bottom / mul);
			RectangleF[] split = Split(r, destPadding);
			for (int i = 0; i < 9; ++i)
			{
				split9_[i].Draw(s, split[i], c);
			}
		}
		else
		{
			RectangleF[] split = Split(r, destPadding_);
			for (int i = 0; i < 9; ++i)
			{
				split9_[i].Draw(s, split[i], c);
			}
		}
	}

	public static Rectangle[] Split(Rectangle r, Padding p)
	{
		// Example: a 100x50 rectangle at the origin with padding 10 left and right and 5 top and
		// bottom gives center cell (10,5,80,40).
		int mid_width = r.Width - p.Horizontal;
		int mid_height = r.Height - p.Vertical;
		Rectangle[] result = 
		{
			// 0
			new Rectangle(r.Left, r.Top, p.Left, p.Top),
			
			// 1
			new Rectangle(r.Left + p.Left, r.Top, mid_width, p.Top),

			// 2
			new Rectangle(r.Right - p.Right, r.Top, p.Right, p.Top),

			// 3
			new Rectangle(r.Left, r.Top + p.Top, p.Left, mid_height),

			// 4
			new Rectangle(r.Left + p.Left, r.Top + p.Top, mid_width, mid_height),

			// 5
			new Rectangle(r.Right - p.Right, r.Top + p.Top, p.Right, mid_height),

			// 6
			new Rectangle(r.Left, r.Bottom - p.Bottom, p.Left, p.Bottom),

			// 7
			new Rectangle(r.Left + p.Left, r.Bottom - p.Bottom, mid_width, p.Bottom),

			// 8
			new Rectangle(r.Right - p.Right, r.Bottom - p.Bottom, p.Right, p.Bottom)
		};
		return result;
	}

	public static RectangleF[] Split(RectangleF r, PaddingF p)
	{
		// Same layout as the integer overload, in floating point, used for target rectangles.
		float mid_width = r.Width - p.Horizontal;
		float mid_height = r.Height - p.Vertical;
		RectangleF[] result = 
		{
			// 0
			new RectangleF(r.Left, r.Top, p.Left, p.Top),
			
			// 1
			new RectangleF(r.Left + p.Left, r.Top, mid_width, p.Top),

			// 2
			new RectangleF(r.Right - p.Right, r.Top, p.Right, p.Top),

			// 3
			new RectangleF(r.Left, r.Top + p.Top, p.Left, mid_height),

			// 4
			new RectangleF(r.Left + p.Left, r.Top + p.Top, mid_width, mid_height),

			// 5
			new RectangleF(r.Right - p.Right, r.Top + p.Top, p.Right, mid_height),

			// 6
			new RectangleF(r.Left, r.Bottom - p.Bottom, p.Left, p.Bottom),

			// 7
			new RectangleF(r.Left + p.Left, r.Bottom - p.Bottom, mid_width, p.Bottom),

			// 8
			new RectangleF(r.Right - p.Right, r.Bottom - p.Bottom, p.Right, p.Bottom)
		};
		return result;
	}
}
}
