using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// デバッグ表示。Lines written during a frame are drawn at the top left when the frame is flushed.
    /// </summary>
    public static class Debug
    {
        private static List<string> lines_;

        public static void Initialize()
        {
            lines_ = new List<string>();
        }

        public static void Write(string text)
        {
            lines_.Add(text);
        }

        public static void Flush()
        {
            if (lines_.Count == 0)
                return;
            string text = string.Join(Environment.NewLine, lines_.ToArray());
            Game.Fonts.GetD3DFont(FontID.UI).DrawText(null, text, new Rectangle(0, 0, 800, 600),
                DrawTextFormat.Left | DrawTextFormat.Top, Color.White);
            lines_.Clear();
        }
    }
}
