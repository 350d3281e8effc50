/*
 * Builds a table of texture nodes indexed by TextureID from a few atlas images and optional per-ID
 * image files. Initialize must run before the indexer is used. It loads atlas regions, lets
 * same-named files replace them, and throws if any ID is still unfilled. LoadTexture finds a file
 * by trying several extensions under Content/Texture/. The Set and Batch helpers wrap a texture
 * region in a simple or bordered node.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// テクスチャを一元管理する。
    /// </summary>
    /// <seealso cref="TextureID"/>
    /// <seealso cref="TextureNode"/>
    public class TextureManager
    {
        public TextureManager()
        {}

        /// <summary>
        /// テクスチャの初期化を行う。
        /// </summary>
        public void Initialize()
        {
            // One slot per TextureID; _NumID is the count and is not itself a texture.
            nodes_ = new TextureNode[(int)TextureID._NumID];

            LoadDefault();
            // Runs after the defaults so that a file named after a TextureID replaces the atlas
            // region with the whole image; CharBox is its own atlas and keeps its border.
            LoadOverrides();
            #region CHECK
            // Every ID must end up with a node, so adding a TextureID with no atlas entry or file
            // makes startup throw with that ID's name.
            for (int i = 0; i < nodes_.Length; ++i) {
                if (nodes_[i] == null)
                    throw new Exception("テクスチャ '" + (TextureID)i + "' がありません");
            }
            #endregion
        }

        public TextureNode this[TextureID id]
        {
            get {
                // The _NumID sentinel returns null instead of reading past the array; other
                // out-of-range values still throw.
                if (id == TextureID._NumID)
                    return null;
                return nodes_[(int)id];
            }
        }

        private void LoadDefault()
        {
            // Source inset shared by most bordered atlas entries; AnswerBody and EditBox pass
            // their own.
            Padding padding = new Padding(10);

            {
                Texture t = LoadTexture("Main");
                SetBorder(TextureID.BtnAlt1, t, new Rectangle(0,0,64,64), padding, new PaddingF(10));
                SetBorder(TextureID.BtnAlt2, t, new Rectangle(64,0,64,64), padding, new PaddingF(10));
                SetBorder(TextureID.Btn4Ch1, t, new Rectangle(128,0,64,64), padding, new PaddingF(10));
                SetBorder(TextureID.Btn4Ch2, t, new Rectangle(192,0,64,64), padding, new PaddingF(10));
                SetBorder(TextureID.BtnOrd, t, new Rectangle(0,64,64,64), padding, new PaddingF(4));
                SetBorder(TextureID.BtnOK1, t, new Rectangle(0,160,64,32), padding, new PaddingF(5));
                SetBorder(TextureID.BtnOK2, t, new Rectangle(64,160,64,32), padding, new PaddingF(5));
                SetBorder(TextureID.CountdownBack, t, new Rectangle(0,128,128,32), padding, new PaddingF(10));
                SetBorder(TextureID.QuizFrame, t, new Rectangle(0,192,128,64), padding, new PaddingF(10));
                SetBorder(TextureID.ConsoleBack, t, new Rectangle(192,160,64,32), padding, new PaddingF(20));
                SetBorder(TextureID.AnswerBody, t, new Rectangle(192,65,64,63), new Padding(20), new PaddingF(20));
                SetSimple(TextureID.AnswerFoot, t, new Rectangle(192,128,64,32));
                SetSimple(TextureID.Background, t, new Rectangle(64, 64, 64, 64));
                SetSimple(TextureID.Circle, t, new Rectangle(128, 64, 64, 64));
                SetSimple(TextureID.Cross, t, new Rectangle(128, 128, 64, 64));
                SetSimple(TextureID.QuizBack, t, new Rectangle(128, 192, 128, 64));
            }

            {
                Texture t = LoadTexture("CharBox");
                SetBorder(TextureID.CharBox, t, new Rectangle(0, 0, 64, 64), new Padding(10), new PaddingF(10));
            }

            {
                Texture t = LoadTexture("Numbers");
                // Eleven consecutive IDs from Point0 take 20×50 cells across the strip, at x from
                // 0 to 200.
                Batch(TextureID.Point0, t, new Rectangle(0, 0, 20, 50), 10 + 1);
                Batch(TextureID.Label0, t, new Rectangle(0, 50, 20, 20), 10 + 1);
                // Three 20-pixel cells end at x 60, where LabelRate starts.
                Batch(TextureID.LabelPer, t, new Rectangle(0, 70, 20, 20), 3);
                SetSimple(TextureID.LabelRate, t, new Rectangle(60, 70, 60, 20));
                SetSimple(TextureID.LabelNew, t, new Rectangle(120, 70, 20, 20));
                // 時間
                Batch(TextureID.Time0, t, new Rectangle(0, 90, 9, 12), 10 + 1);
                SetSimple(TextureID.TimeLabel, t, new Rectangle(180, 90, 40, 12));
            }

            {
                Texture t = LoadTexture("MessageBoxIcons");
                int w, h;
                {
                    // The icon image is split into four equal quadrants from its top-level size,
                    // so a 128×128 file gives 64×64 icons.
                    SurfaceDescription sd = t.GetLevelDescription(0);
                    w = sd.Width / 2;
                    h = sd.Height / 2;
                }
                SetSimple(TextureID.InfoIcon, t, new Rectangle(0, 0, w, h));
                SetSimple(TextureID.WarningIcon, t, new Rectangle(w, 0, w, h));
                SetSimple(TextureID.ErrorIcon, t, new Rectangle(0, h, w, h));
                SetSimple(TextureID.QuestionIcon, t, new Rectangle(w, h, w, h));
            }

            {
                Texture t = LoadTexture("dxutcontrols");
                SetSimple(TextureID.DxutBtnBack, t, Rectangle.FromLTRB(0, 0, 136, 54));
                SetSimple(TextureID.DxutBtnFore, t, Rectangle.FromLTRB(136, 0, 252, 54));
                // The integer Padding gives the source insets as left, top, right and bottom.
                SetBorder(TextureID.EditBox, t, Rectangle.FromLTRB(8, 82, 246, 121),
                    new Padding(6, 8, 5, 8), new PaddingF(14, 10, 10, 14));
                SetSimple(TextureID.UpArrow, t, new Rectangle(196, 191, 22, 22));
                SetSimple(TextureID.DownArrow, t, new Rectangle(196, 220, 22, 22));
                SetSimple(TextureID.NumberBox, t, new Rectangle(13, 124, 228, 37));
                SetSimple(TextureID.CheckBoxBox, t, Rectangle.FromLTRB(0, 54, 27, 81));
                SetSimple(TextureID.CheckBoxChk, t, Rectangle.FromLTRB(27, 54, 54, 81));
                SetSimple(TextureID.RadioBtnBox, t, Rectangle.FromLTRB(54, 54, 81, 81));
                SetSimple(TextureID.RadioBtnChk, t, Rectangle.FromLTRB(81, 54, 108, 81));
            }
        }

        private void LoadOverrides()
        {
            for (int i = 0; i < (int)TextureID._NumID; ++i) {
                TextureID id = (TextureID)i;
                if (id == TextureID.CharBox)
                    continue;
                Texture t = LoadTexture(id.ToString());
                if (t != null) {
                    // An override covers the whole image, sized from mip level 0, and always
                    // becomes a simple node even where the default was bordered.
                    SurfaceDescription sd = t.GetLevelDescription(0);
                    Rectangle r = new Rectangle(0, 0, sd.Width, sd.Height);
                    nodes_[i] = new SimpleTextureNode(t, r);
                }
            }
        }

        private void SetBorder(TextureID id, Texture t, Rectangle srcRect, Padding srcPad, PaddingF dstPad)
        { nodes_[(int)id] = new BorderedTextureNode(t, srcRect, srcPad, dstPad); }

        private void SetSimple(TextureID id, Texture t, Rectangle srcRect)
        { nodes_[(int)id] = new SimpleTextureNode(t, srcRect); }

        private void Batch(TextureID startID, Texture t, Rectangle srcRect, int count)
        {
            // Relies on the IDs from startID being consecutive in TextureID. Each step moves the
            // rectangle right by its width, for example to x 0, 20 and 40 for 20-pixel cells.
            for (int i = (int)startID; i < (int)startID + count; ++i) {
                SetSimple((TextureID)i, t, srcRect);
                srcRect.X += srcRect.Width;
            }
        }

        private Texture LoadTexture(string name)
        {
            // Extensions are tried in this order, and the first existing file wins.
            string[] exts = { ".gif", ".jpg", ".jpeg", ".png", ".bmp", ".dds" };

            // テクスチャ名を解決する
            const string Root = "Content/Texture/";
            int w = 0, h = 0;
            string p = null;
            foreach (string ext in exts) {
                p = Root + name + ext;
                // The path is resolved against the current directory, so the Content folder must
                // sit under the working directory.
                p = new System.IO.FileInfo(p).FullName;
                if (System.IO.File.Exists(p)) {
                    // For non-DDS files the bitmap is opened only to read its size, which is
                    // passed to the loader; DDS files leave width and height at 0.
                    if (ext != ".dds") {
                        using (Bitmap bm = new Bitmap(p)) {
                            w = bm.Width;
                            h = bm.Height;
                        }
                    }
                    break;
                }
                // Reset so that p is non-null after the loop only when a file was found.
                p = null;
            }
            if (p == null)
                return null;

            // 実際の生成
            return TextureLoader.FromFile(Game.Device, p, w, h, 1, 0, 0, Pool.Managed, (Filter)(-1), (Filter)(-1), 0);
        }

        TextureNode[] nodes_;
    }
}
