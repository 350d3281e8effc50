/*
 * Lets the player choose genre, format, quiz count and selection method before a session. The
 * constructor counts quizzes per genre and format, builds the controls and loads the saved
 * choices. Clicking Start pauses events and stores the choices, and Update moves to the session
 * scene 0.6 seconds later. GetFilteredSheet then builds the sheet from those stored settings.
 */
using System;

namespace QNA
{
    public class SelectScreen: Screen
    {
        public SelectScreen(IQuizSheet sheet)
        {
            sheet_ = sheet;
            count_ = SheetCounter.Count(sheet);
            InitializeComponent();
            LoadSettings();
        }

        private GroupBox gbGenre_;
        private GroupBox gbFormat_;
        private GroupBox gbOthers_;
        private NumericUpdown nudLimit_;
        private ChoiceButton start_;

        /// <summary>
        /// Child order is relied on elsewhere. Genre child 0 is ノンジャンル and child i is genre i - 1,
        /// and format child i is format i. Sending the algorithm radios back from last to first
        /// makes them the first children of gbOthers_ in display order, so a child's index equals
        /// its LimitAlgorithm value. All groups are finally shifted to centre them on an 800×600
        /// area.
        /// </summary>
        private void InitializeComponent()
        {
            gbGenre_ = new GroupBox();
            gbGenre_.Location = new System.Drawing.PointF(0, 0);
            gbGenre_.Size = new System.Drawing.SizeF(120, 160);
            gbGenre_.Text = "ジャンル";
            gbGenre_.Parent = root_;

            RadioButton radio;
            float x, y;
            {
                x = 10;
                y = 10;
                for (int i = 0; i < 6; i++) {
                    radio = new RadioButton();
                    radio.Location = new System.Drawing.PointF(x, y);
                    radio.Size = new System.Drawing.SizeF(100, 15);
                    radio.Parent = gbGenre_;
                    QuizGenre g = (i == 0) ? QuizGenre.ノンジャンル : (QuizGenre)(i - 1);
                    radio.Text = g.ToFullName();
                    radio.Tag = g;
                    radio.CheckChanged += RadioButton_CheckChanged;
                    y += 25;
                }
            }

            gbFormat_ = new GroupBox();
            gbFormat_.Size = new System.Drawing.SizeF(230, gbGenre_.Height);
            gbFormat_.Location = new System.Drawing.PointF(gbGenre_.Right + 10, gbGenre_.Top);
            gbFormat_.Text = "形式";
            gbFormat_.Parent = root_;

            {
                x = 10;
                y = 10;
                for (int i = 0; i < 12; i++) {
                    radio = new RadioButton();
                    radio.Location = new System.Drawing.PointF(x, y);
                    radio.Size = new System.Drawing.SizeF(100, 15);
                    radio.Text = ((QuizFormat)i).ToFullName();
                    radio.Tag = (QuizFormat)i;
                    radio.CheckChanged += RadioButton_CheckChanged;
                    radio.Parent = gbFormat_;
                    y += 25;
                    if (i == 5) {
                        x += 110;
                        y = 10;
                    }
                }
            }

            gbOthers_ = new GroupBox();
            gbOthers_.Size = new System.Drawing.SizeF(gbGenre_.Width * 1.2f, gbGenre_.Height);
            gbOthers_.Location = new System.Drawing.PointF(gbFormat_.Right + 10, gbFormat_.Top);
            gbOthers_.Text = "その他";
            gbOthers_.Parent = root_;

            Component label;
            label = new Component();
            label.Size = new System.Drawing.SizeF(50, 20);
            label.Location = new System.Drawing.PointF(10, 10);
            label.FontID = FontID.UI;
            label.TextFormat = Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter;
            label.Text = "出題数：";
            label.Parent = gbOthers_;

            nudLimit_ = new NumericUpdown();
            nudLimit_.Size = new System.Drawing.SizeF(50, 20);
            nudLimit_.X = gbOthers_.Width - 10 - nudLimit_.Width;
            nudLimit_.Y = label.Y;
            nudLimit_.FontID = FontID.UI;
            nudLimit_.Minimum = 10;
            nudLimit_.Maximum = 100;
            nudLimit_.Parent = gbOthers_;
            
            label = new Component();
            label.Location = new System.Drawing.PointF(10, 35);
            label.Size = new System.Drawing.SizeF(100, 15);
            label.TextFormat = Microsoft.DirectX.Direct3D.DrawTextFormat.Bottom;
            label.FontID = FontID.UI;
            label.Text = "選び方：";
            label.Parent = gbOthers_;

            float gw = 100;
            x = gbOthers_.Width - 10 - gw;
            y = 60;
            string[] algText = { "ランダム", "少正解数優先", "多誤答数優先", "低正解率優先" };
            RadioButton[] algRadios = new RadioButton[algText.Length];
            for (int i = 0; i < algText.Length; ++i) {
                radio = new RadioButton();
                radio.Location = new System.Drawing.PointF(x, y);
                radio.Size = new System.Drawing.SizeF(gw, 15);
                radio.Text = algText[i];
                radio.Parent = gbOthers_;
                algRadios[i] = radio;
                y += radio.Height + 10;
            }
            for (int i = algRadios.Length - 1; i >= 0; --i) {
                algRadios[i].SendToBack();
            }

            start_ = new ChoiceButton();
            start_.FontID = FontID.UI;
            start_.Size = new System.Drawing.SizeF(100, 30);
            start_.ForeColor.SetColor(VisualState.Normal, Blender.CvBlack);
            Microsoft.DirectX.Direct3D.ColorValue pressed = 
                Microsoft.DirectX.Direct3D.ColorValue.FromColor(System.Drawing.Color.Blue);
            pressed.Alpha = 0.6f;
            start_.BackColor.SetColor(VisualState.Pressed, pressed);
            start_.BackColor.SetColor(VisualState.MouseOver, Blender.CvWhite);
            start_.ShadowColor.SetColor(VisualState.Normal,
                new Microsoft.DirectX.Direct3D.ColorValue(1, 1, 1, 1));
            start_.X = gbOthers_.Right - 10 - start_.Width;
            start_.Y = gbOthers_.Bottom + 10;
            start_.Text = "Start";
            start_.MouseLeave += (s, e) => start_.TryRelease();
            start_.MouseClick += StartButton_MouseClick;
            start_.Parent = root_;

            x = gbOthers_.Right - gbGenre_.Left;
            y = gbOthers_.Height;
            float ox = (800 - x) / 2;
            float oy = (600 - y) / 2;
            for (int i = 0; i < root_.Children.Count; ++i) {
                root_.Children[i].X += ox;
                root_.Children[i].Y += oy;
            }

            root_.RepeatedBackImageID = TextureID.DialogBack;
        }

        private void LoadSettings()
        {
            Settings.StartDialogSettings ss = Game.Settings.StartDialog;
            // Checking radios raises CheckChanged, which also decides whether Start is enabled.
            GetRadioButton(ss.Genre).Checked = true;
            GetRadioButton(ss.Format).Checked = true;
            GetRadioButton(ss.Algorithm).Checked = true;
            nudLimit_.Value = ss.QuizCount;
        }

        private void StoreSettings()
        {
            Settings.StartDialogSettings ss = Game.Settings.StartDialog;
            ss.Genre = GetSelectedGenre();
            ss.Format = GetSelectedFormat();
            ss.Algorithm = GetSelectedAlgorithm();
            ss.QuizCount = (int)nudLimit_.Value;
        }

        private void StartButton_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Events are paused for the wait before Update switches scenes.
            eventMgr_.Pause();
            StoreSettings();
            timeStartBtnClick_ = Game.Timer.Current.Total;
        }

        private void RadioButton_CheckChanged(object sender, EventArgs e)
        {
            QuizGenre g = GetSelectedGenre();
            QuizFormat f = GetSelectedFormat();
            int count = count_[(int)g, (int)f];
            // Start needs at least 10 quizzes for the chosen genre and format pair.
            start_.Enabled = count >= 10;
        }

        private QuizGenre GetSelectedGenre()
        {
            RadioButton radio = gbGenre_.GetCheckedRadioButton();
            return (radio == null) ? QuizGenre.ノンジャンル : (QuizGenre)radio.Tag;
        }

        private QuizFormat GetSelectedFormat()
        {
            RadioButton radio = gbFormat_.GetCheckedRadioButton();
            return (radio == null) ? QuizFormat.ランダム : (QuizFormat)radio.Tag;
        }

        private LimitAlgorithm GetSelectedAlgorithm()
        {
            RadioButton radio = gbOthers_.GetCheckedRadioButton();
            return radio == null ? LimitAlgorithm.Random
                : (LimitAlgorithm)gbOthers_.Children.IndexOf(radio);
        }

        private RadioButton GetRadioButton(QuizGenre g)
        {
            int i;
            if (g == QuizGenre.ノンジャンル) {
                i = 0;
            } else {
                i = (int)g + 1;
            }
            return (RadioButton)gbGenre_.Children[i];
        }

        private RadioButton GetRadioButton(QuizFormat f)
        {
            return (RadioButton)gbFormat_.Children[(int)f];
        }

        private RadioButton GetRadioButton(LimitAlgorithm a)
        {
            return (RadioButton)gbOthers_.Children[(int)a];
        }

        public IQuizSheet GetFilteredSheet()
        {
            // Reads the settings saved at the Start click, not the current state of the controls.
            Settings.StartDialogSettings s = Game.Settings.StartDialog;
            FilterSheet sheet = new FilterSheet(sheet_);
            sheet.FilterGenre(s.Genre);
            sheet.FilterFormat(s.Format);
            sheet.Limit(s.QuizCount, s.Algorithm);
            return sheet;
        }

        private IQuizSheet sheet_;
        private int[,] count_;
        private const float NotClicked = float.MinValue;
        private float timeStartBtnClick_ = NotClicked;

        public override int Update()
        {
            base.Update();
            if (timeStartBtnClick_ != NotClicked) {
                float elapsed = Game.Timer.Current.Total - timeStartBtnClick_;
                if (elapsed > 0.6f) {
                    return (int)SceneID.Session;
                }
            }
            return (int)SceneID.NoChange;
        }
    }
}
