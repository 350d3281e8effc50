/*
 * Implements a single-line text box whose Text is built from typed letters, digits and hyphens, up
 * to MaxStrLen characters, with Backspace removing the last character. After each accepted key the
 * whole Text is converted again according to ImeMode: uppercased, or passed through Ime.Convert
 * for the Kata and Hira modes.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using System.Text;

namespace QNA
{
    /// <summary>
    /// 1行入力系のテキストボックスを表す。
    /// </summary>
    public class EditBox : Component
    {
        ImeMode mode_;
        /// <summary>
        /// The limit is checked against the current, already converted Text, not against the number
        /// of keys typed.
        /// </summary>
        int maxStrLen_ = 20; // 1クイズの最大アルファベット文字数
        public EditBox()
        {
            BackImageID = TextureID.EditBox;
            FontID = FontID.Typing;
            TextPadding = new Padding(20);
            ForeColor.SetColor(VisualState.Normal, Blender.CvBlack);
            ForeColor.SetColor(VisualState.MouseOver, Blender.CvBlack);
            ForeColor.SetColor(VisualState.Pressed, Blender.CvBlack);
            ForeColor.SetColor(VisualState.Disabled, new ColorValue(1.0F, 1.0F, 1.0F, 0.5F));
            ForeColor.SetColor(VisualState.Hidden, Blender.CvTransparentBlack);
            TextFormat = DrawTextFormat.VerticalCenter | DrawTextFormat.SingleLine;
        }

        public ImeMode ImeMode
        {
            get { return mode_; }
            set { mode_ = value; }
        }

        /// <summary>
        /// Textに入力できる最大文字数を取得/設定する。
        /// </summary>
        public int MaxStrLen
        {
            get { return maxStrLen_; }
            set { maxStrLen_ = value; }
        }

        protected internal override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (Text == null)
                Text = "";

            // Lowercasing first means upper-case keys are also accepted, and conversion always
            // starts from lower case.
            char key = Char.ToLower(e.KeyChar);
            if ('a' <= key && key <= 'z' ||
                '0' <= key && key <= '9' ||
                key == '-')
            {
                if (Text.Length >= MaxStrLen)
                    return;  // 文字の上限に達している時は追加しない
                Text += key;
                // The whole string is converted, not just the new key. For example, in None mode
                // "AB" plus 'c' becomes "ABc", then "ABC". Modes not listed keep the lower-case
                // input.
                switch (mode_)
                {
                    case ImeMode.None:
                        Text = Text.ToUpper();
                        break;
                    case ImeMode.Kata:
                        Text = Ime.Convert(Text, false, true);
                        break;
                    case ImeMode.Hira:
                        Text = Ime.Convert(Text, true, true);
                        break;
                }
            }
            else if (key == '\b' && Text.Length >= 1)
            {
                // Removes the last character of the converted Text. Backspace on an empty box is
                // ignored.
                Text = Text.Substring(0, Text.Length - 1);
            }
        }
    }
}
