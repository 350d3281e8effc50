/*
 * Draws the pressed look by temporarily switching to the texture whose ID follows BackImageID.
 * Each pressed image must therefore sit right after its normal one in TextureID. The original ID
 * is restored after rendering.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Ext = Microsoft.DirectX.Direct3D.TextureLoader;

namespace QNA
{
    /// <summary>
    /// 背景に２枚の画像を使うボタン（主力）。
    /// </summary>
    public class DualImageButton: ButtonBase
    {
        internal override void OnRender(Device device, Sprite sprite)
        {
            if (IsPressed) {
                TextureID id = BackImageID;
                BackImageID = id + 1;
                base.OnRender(device, sprite);
                BackImageID = id;
            } else {
                base.OnRender(device, sprite);
            }
        }
    }
}
