/*
 * Shows a picture by exposing the component's background texture as TextureID.
 */
namespace QNA
{
    /// <summary>
    /// 画像を表示するコンポーネント。
    /// </summary>
    public class PictureBox : Component
    {
        public TextureID TextureID
        {
            get { return BackImageID; }
            set { BackImageID = value; }
        }
    }
}
