/*
 * Holds two parallel font arrays, GDI fonts and the Direct3D fonts derived from them, both looked
 * up by FontID. Load must run after Game.Device and Game.Settings exist: it reads the font
 * settings, creates the GDI fonts, derives a Direct3D font for each and then checks that no slot
 * is null. Unload and Dispose release both arrays.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace QNA
{
    public class FontManager : IDisposable
    {
        private Font[] d3dFonts_;
        private System.Drawing.Font[] gdiFonts_;
        
        /// <summary>
        /// The index is (int)id, so FontID values must match the positions filled by Load;
        /// FontID.None yields null without touching the array, and a call before Load throws
        /// NullReferenceException.
        /// </summary>
        public Font GetD3DFont(FontID id)
        {
            if (id == FontID.None)
                return null;
            return d3dFonts_[(int)id];
        }

        public System.Drawing.Font GetGDIFont(FontID id)
        {
            if (id == FontID.None)
                return null;
            return gdiFonts_[(int)id];
        }

        public void Load()
        {
            Settings.ComponentSettings.FontSettings fonts = Game.Settings.Components.Fonts;
            // Entry order defines the FontID mapping; the seventh slot is a scaled copy of the
            // Cube font instead of a cached font.
            gdiFonts_ = new System.Drawing.Font[] 
            {
                fonts.Generic.GetFontCache(),
                fonts.Choice.GetFontCache(),
                fonts.Order.GetFontCache(),
                fonts.Chars4.GetFontCache(),
                fonts.Typing.GetFontCache(),
                fonts.Cube.GetFontCache(),
                new System.Drawing.Font(fonts.Cube.Name, fonts.Cube.Size * 0.577f, fonts.Cube.Style),
                fonts.Effect.GetFontCache(),
                fonts.Answer.GetFontCache(),
                fonts.OK.GetFontCache(),
                fonts.UI.GetFontCache(),
            };

            d3dFonts_ = new Font[11];

            // A throwaway Direct3D font is made only to read its FontDescription, which is reused
            // with ClearTypeNatural quality for the kept font. The count 11 matches the array
            // above.
            for (int i = 0; i < 11; ++ i)
            {
                Font dummy = new Font(Game.Device, gdiFonts_[i]);
                FontDescription desc = dummy.Description;
                dummy.Dispose();
                desc.Quality = FontQuality.ClearTypeNatural;
                d3dFonts_[i] = new Font(Game.Device, desc);
            }

            // Any missing entry aborts loading with the FontID name in the message.
            for (int i = 0; i < 11; ++ i)
            {
                FontID id = (FontID)i;
                if (gdiFonts_[i] == null || d3dFonts_[i] == null)
                    throw new Exception("Missing " + id.ToString());
            }
        }

        /// <summary>
        /// The null checks let this run even when Load never did.
        /// </summary>
        public void Unload()
        {
            if (d3dFonts_ != null)
                foreach (Font font in d3dFonts_) font.Dispose();
            if (gdiFonts_ != null)
                foreach (System.Drawing.Font font in gdiFonts_) font.Dispose();
        }

        public void Dispose()
        {
            Unload();
        }
    }
}
