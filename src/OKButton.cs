/*
 * Sets up a 90×40 OK button with gold text that darkens when pressed or disabled. The button does
 * not release itself and responds to the Return key.
 */
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace QNA
{
    /// <summary>
    /// OK って書いてあるボタン。
    /// </summary>
    public class OKButton: DualImageButton
    {
        public static readonly Size OKButtonDefaultSize = new Size(90, 40);
        
        public OKButton()
        {
            BackImageID = TextureID.BtnOK1;
            FontID = FontID.OK;
            ColorValue gold = ColorValue.FromColor(Color.Gold);
            ForeColor.SetColor(VisualState.Normal, gold);
            ForeColor.SetColor(VisualState.MouseOver, gold);
            // Pressed text keeps half the gold's red and green, with no blue, at half alpha;
            // disabled text keeps an eighth.
            ForeColor.SetColor(VisualState.Pressed,
                new ColorValue(gold.Red / 2, gold.Green / 2, 0, 0.5f));
            ForeColor.SetColor(VisualState.Disabled,
                new ColorValue(gold.Red / 8, gold.Green / 8, 0, 0.5f));
            Text = "OK";
            Size = OKButtonDefaultSize;
            CanRelease = false;
            DefaultCanRelease = false;
            TextOffsets[(int)VisualState.Pressed] = new Point(1, 1);
            ListenKeys = Keys.Return;
        }

        public override void Reset()
        {
            // Text is set after base.Reset so the label reads OK again after any change.
            base.Reset();
            Text = "OK";
        }
    }
}
