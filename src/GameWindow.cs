using System.Drawing;
using System.Windows.Forms;

namespace QNA
{
    /// <summary>
    /// ゲームを描画するウィンドウ。The screens lay out on a fixed 800x600 client area.
    /// </summary>
    public class GameWindow : Form
    {
        public GameWindow()
        {
            ClientSize = new Size(800, 600);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = true;
            Text = "QNA";
            // Key events reach the form whatever control has the focus.
            KeyPreview = true;
        }
    }
}
