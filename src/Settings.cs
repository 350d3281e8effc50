/*
 * Holds the user settings in nested sections that XmlSerializer maps to and from one XML file.
 * Load builds a Settings from the file and Save writes this one back. Public fields and properties
 * become elements, and field initializers act as defaults for anything the file leaves out. The
 * font and colour sections add helpers that turn stored values into a cached System.Drawing Font
 * or into Color values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.DirectX.Direct3D;
using Font = System.Drawing.Font;

namespace QNA
{
    /// <summary>
    /// settings.xml の内容。Read and written with XmlSerializer; a new instance holds the defaults.
    /// </summary>
    public class Settings
    {
        public GameSettings Game = new GameSettings();
        public DirectXSettings DirectX = new DirectXSettings();
        public KeyboardSettings Keyboard = new KeyboardSettings();
        public ComponentSettings Components = new ComponentSettings();
        public StartDialogSettings StartDialog = new StartDialogSettings();

        /// <summary>
        /// Returns null when the file is missing or cannot be read.
        /// </summary>
        public static Settings Load(string path)
        {
            // Any exception, from a missing file to malformed XML, ends in null, so the caller
            // gets no partially read settings.
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(sr);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Save(string path)
        {
            // StreamWriter replaces any existing file at path, and a failure here is not caught,
            // unlike in Load.
            using (StreamWriter sw = new StreamWriter(path))
            {
                new XmlSerializer(typeof(Settings)).Serialize(sw, this);
            }
        }

        public class GameSettings
        {
            public float SpeedRate = 1;
            public bool FirstRun = true;
            public Point WindowLocation;
        }

        public class DirectXSettings
        {
            public int Adapter = 0;
            public DeviceType DeviceType = DeviceType.Hardware;
            public CreateFlags CreateFlags = CreateFlags.SoftwareVertexProcessing;
            public bool Fullscreen = false;

            public PresentParameters GetPresentParams()
            {
                PresentParameters pp = new PresentParameters();
                // Only windowed mode and an 800×600 back buffer are set, and the other present
                // parameters keep their defaults.
                pp.Windowed = !Fullscreen;
                pp.BackBufferWidth = 800;
                pp.BackBufferHeight = 600;
                return pp;
            }
        }

        /// <summary>
        /// ToggleFullscreen, BossKey and TogglePause act on every screen, so they are not keys that
        /// the typing quizzes take.
        /// </summary>
        public class KeyboardSettings
        {
            public Keys ToggleFullscreen = Keys.F11;
            public Keys BossKey = Keys.Escape;
            public Keys TogglePause = Keys.Pause;
            /// <summary>
            /// Each key is stored in the file by its Keys enum name.
            /// </summary>
            public Keys ChoiceA = Keys.A;
            public Keys ChoiceB = Keys.B;
            public Keys ChoiceC = Keys.C;
            public Keys ChoiceD = Keys.D;
            public Keys Circle = Keys.Z;
            public Keys Cross = Keys.X;
        }

        public class ComponentSettings
        {
            public FontSettings Fonts = new FontSettings();
            /// <summary>
            /// Null unless the file has this section; Bar keeps its own colours then.
            /// </summary>
            public BarSettings Bar;
            public PointSettings Point = new PointSettings();

            public class FontSettings
            {
                public FontSetting Generic = new FontSetting(16);
                public FontSetting Choice = new FontSetting(14);
                public FontSetting Order = new FontSetting(20);
                public FontSetting Chars4 = new FontSetting(28);
                public FontSetting Typing = new FontSetting(20);
                public FontSetting Cube = new FontSetting(40);
                public FontSetting Effect = new FontSetting(16);
                public FontSetting Answer = new FontSetting(14);
                public FontSetting OK = new FontSetting(14);
                public FontSetting UI = new FontSetting(9);
            }

            public class FontSetting
            {
                public string Name = "MS UI Gothic";
                public float Size;
                public FontStyle Style = FontStyle.Regular;
                /// <summary>
                /// Being private, the cache is skipped by XmlSerializer and never written to the
                /// file.
                /// </summary>
                private Font cache_;

                /// <summary>
                /// XmlSerializer needs a parameterless constructor to create instances while
                /// reading, and Size then comes from the file.
                /// </summary>
                public FontSetting() { }

                public FontSetting(float size)
                {
                    Size = size;
                }

                public Font GetFontCache()
                {
                    // The font is created on the first call and reused after that, so later
                    // changes to Name, Size or Style don't reach it.
                    if (cache_ == null)
                        cache_ = new Font(Name, Size, Style);
                    return cache_;
                }
            }

            public class BarSettings
            {
                public ColorPair UpperSafe = new ColorPair();
                public ColorPair LowerSafe = new ColorPair();
                public ColorPair UpperWarn = new ColorPair();
                public ColorPair LowerWarn = new ColorPair();
            }

            /// <summary>
            /// The colours are written to the file as HTML colour names or #RRGGBB.
            /// </summary>
            public class ColorPair
            {
                /// <summary>
                /// The serializer ignores these fields, and the string properties below carry their
                /// values instead.
                /// </summary>
                [XmlIgnore] public Color Color1;
                [XmlIgnore] public Color Color2;

                [XmlElement("Color1")]
                public string Color1Html
                {
                    // ToHtml gives a name for known colours and #RRGGBB otherwise, so Color.Red is
                    // written as Red and RGB 16,32,48 as #102030.
                    get { return ColorTranslator.ToHtml(Color1); }
                    // Alpha is not stored, so a colour read back is opaque.
                    set { Color1 = ColorTranslator.FromHtml(value); }
                }

                [XmlElement("Color2")]
                public string Color2Html
                {
                    get { return ColorTranslator.ToHtml(Color2); }
                    set { Color2 = ColorTranslator.FromHtml(value); }
                }
            }

            public class PointSettings
            {
                public bool HideFirstZero = false;
            }
        }

        public class StartDialogSettings
        {
            /// <summary>
            /// Initial choices of the start dialog.
            /// </summary>
            public QuizGenre Genre = QuizGenre.ノンジャンル;
            public QuizFormat Format = QuizFormat.ランダム;
            public LimitAlgorithm Algorithm = LimitAlgorithm.Random;
            public int QuizCount = 20;
        }
    }
}
