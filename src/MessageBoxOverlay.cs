/*
 * Builds a message box from overlay components and turns a button press into a DialogResult and a
 * scene change. The constructor lays out a group box with an optional icon, a measured text area
 * and one hidden button per MessageBoxButtonID, showing only the buttons the requested set needs.
 * A click records the result, runs any callback set with SetCallback and hides the tree with its
 * show/hide effect. Update then returns NextSceneID once ChangeSceneDelay has passed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    //UI表示
    //MessageBoxのオーバーレイ




    // +---------------------------+
    // |#############|/////////////|
    // |#icon#########|/////////////|
    // |#############|///msg///////|
    // |#############|/////////////|
    // |#############|/////////////|
    // +---------------------------+
    // ボーダー = Spacing


    //MessageBoxのイベントをセツトリングすることができる。
    //つまりコールバック
    public class MessageBoxOverlay : Overlay
    {
        /// <summary>
        /// Sentinel for timeChanged_ until the first Update that sees a result.
        /// </summary>
        private const float NotChanged = float.MinValue;
        GroupBox box_;
        Component iconArea_;
        Component textArea_;
        ChoiceButton[] buttons_;
        DialogResult res_;

        static readonly int BtnHeight = 20;
        readonly static float Spacing = 10;
        readonly static Size IconSize = new Size(50, 50);
        readonly static Size DefaultTextAreaSize = new Size(200, 50);


        /// <summary>
        /// Indexed by MessageBoxButtonID; an empty slot means a click only sets the result.
        /// </summary>
        MessageBoxCallback[] callbacks_ = new MessageBoxCallback[(int)MessageBoxButtonID._NumButtons];

        public MessageBoxOverlay(string message, string caption,
            MessageBoxIcon icon,
            MessageBoxButtons buttons)
            : this(message, caption, EnumToID(icon), buttons)
        {
        }

        /// <summary>
        /// MessageBoxIcon.None maps to _NumID, which InitializeComponent treats as no icon; other
        /// unlisted values throw.
        /// </summary>
        static TextureID EnumToID(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Asterisk:
                    return TextureID.InfoIcon;
                case MessageBoxIcon.Error:
                    return TextureID.ErrorIcon;
                case MessageBoxIcon.Question:
                    return TextureID.QuestionIcon;
                case MessageBoxIcon.Warning:
                    return TextureID.WarningIcon;
                case MessageBoxIcon.None:
                    return TextureID._NumID;
                default:
                    throw new ArgumentException();
            }
        }

        public MessageBoxOverlay(string message, 
            string caption,
            TextureID icon,
            MessageBoxButtons buttons)
            : base()
        {
            InitializeComponent(message, caption, icon, buttons);
        }


        /// <summary>
        /// Text height is measured by DrawText at the default width of 200 and is at least 50. With
        /// an icon the box is 50+200+30 = 280 wide, and 220 without one; its height is text + 20 +
        /// 30. Each button is (width-30)/2 wide at the bottom right, for example 125 at X 145 and Y
        /// 70 in a 280x100 box. In two-button sets the first button moves left by its width plus
        /// spacing to X 10. Unsupported button sets throw.
        /// </summary>
        void InitializeComponent(string text, string caption, TextureID iconID, MessageBoxButtons buttons)
        {
            const FontID fontID = FontID.UI;
            Microsoft.DirectX.Direct3D.Font font = Game.Fonts.GetD3DFont(fontID);
            int height = DefaultTextAreaSize.Height;
            DrawTextFormat dtf = DrawTextFormat.WordBreak | DrawTextFormat.VerticalCenter;
            if (text != null)
            {
                Rectangle bounds = new Rectangle(Point.Empty, DefaultTextAreaSize);
                int h = font.DrawText(null, text, bounds, dtf, 0);
                height = Math.Max(height, h);
            }
            Size textSize = new Size(DefaultTextAreaSize.Width, height);

            //ボックス
            box_ = new GroupBox();
            //icon分を入れる
            if (iconID == TextureID._NumID)
            {
                box_.Width = textSize.Width + Spacing * 2;
            }
            else
            {
                box_.Width = IconSize.Width + textSize.Width + Spacing * 3;
            }
            
            //border + text + border + button + border
            box_.Height = textSize.Height + BtnHeight + Spacing * 3;
            box_.CenterPosition = new PointF(400, 300);
            box_.Text = caption;
            {
                ColorValue c = ColorValue.FromArgb(~0x0f0f0f0f);
                box_.CenterColor.SetColor(VisualState.Normal, c);
                box_.CenterColor.SetColor(VisualState.MouseOver, c);
                box_.CenterColor.SetColor(VisualState.Pressed, c);
            }
            box_.Parent = root_;

            if (iconID != TextureID._NumID)
            {
                //アイコン
                iconArea_ = new Component();
                iconArea_.BackImageID = iconID;
                iconArea_.Size = IconSize;
                iconArea_.Location = new PointF(Spacing, Spacing);
                iconArea_.Parent = box_;
            }
            
            //テキスト
            textArea_ = new Component();
            textArea_.FontID = fontID;
            textArea_.TextFormat = dtf;
            textArea_.Size = textSize;
            if (iconID == TextureID._NumID)
            {
                textArea_.Location = new PointF(Spacing, Spacing);
            }
            else
            {
                textArea_.Location = new PointF(iconArea_.Right + Spacing, Spacing);
            }
            textArea_.Text = text;
            textArea_.Parent = box_;
            

            
            //ボタン #########################################
            buttons_ = new ChoiceButton[(int)MessageBoxButtonID._NumButtons];
            for (int i = 0; i < buttons_.Length; i++)
            {
                ChoiceButton btn = new ChoiceButton();
                btn.Width = (box_.Width - Spacing * 3) / 2;
                btn.Height = BtnHeight;
                btn.X = box_.Width - Spacing - btn.Width;
                btn.Y = box_.Height - Spacing - btn.Height;
                btn.FontID = FontID.UI;
                btn.Text = ((MessageBoxButtonID)i).ToString();
                btn.BackColor.SetColor(VisualState.Pressed, new ColorValue(0, 0.7f, 1));

                
                btn.MouseClick += Button_Click;
                btn.MouseLeave += (s, e) => ((ChoiceButton)s).TryRelease();
                btn.Visible = false;
                btn.Parent = box_;
                buttons_[i] = btn;
            }

            ChoiceButton okBtn = buttons_[(int)MessageBoxButtonID.OK];
            ChoiceButton cancelBtn = buttons_[(int)MessageBoxButtonID.Cancel];
            ChoiceButton yesBtn = buttons_[(int)MessageBoxButtonID.Yes];
            ChoiceButton noBtn = buttons_[(int)MessageBoxButtonID.No];

            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    okBtn.Visible = true;
                    break;
                case MessageBoxButtons.OKCancel:
                    cancelBtn.Visible = true;
                    okBtn.Visible = true;
                    okBtn.X -= okBtn.Width + Spacing;
                    break;
                case MessageBoxButtons.YesNo:
                    noBtn.Visible = true;
                    yesBtn.Visible = true;
                    yesBtn.X -= yesBtn.Width + Spacing;
                    break;
                default:
                    throw new ArgumentException("対応してません", "buttons");
            }
        }



        public void SetCallback(MessageBoxButtonID id, MessageBoxCallback callback)
        {
            // _NumButtons is a count, not a button, so it is rejected; setting an id again
            // replaces its callback.
            if (id == MessageBoxButtonID._NumButtons)
                throw new ArgumentException("それはちがぅ", "id");
            callbacks_[(int)id] = callback;
        }

        void Button_Click(object s, MouseEventArgs e)
        {
            eventMgr_.Pause();
            int i;
            ChoiceButton button = null;
            // The loop index doubles as the button id because buttons_ is filled in id order.
            for (i = 0; i < buttons_.Length; i++)
            {
                if (buttons_[i] == s)
                {
                    button = s as ChoiceButton;
                    break;
                }
            }
            if (button == null)
            {
                throw new Exception("どれ押したん？");
            }

            switch ((MessageBoxButtonID)i)
            {
                case MessageBoxButtonID.OK:
                    res_ = DialogResult.OK;
                    break;
                case MessageBoxButtonID.Cancel:
                    res_ = DialogResult.Cancel;
                    break;
                case MessageBoxButtonID.Yes:
                    res_ = DialogResult.Yes;
                    break;
                case MessageBoxButtonID.No:
                    res_ = DialogResult.No;
                    break;
                default:
                    throw new Exception();
            }

            // The callback runs before the tree is hidden.
            if (callbacks_[i] != null)
            {
                callbacks_[i]();
            }

            // Every component under root_ gets DoShowHideEffect before root_ is hidden, walked
            // depth-first with an explicit stack.
            Stack<Component> stack = new Stack<Component>();
            stack.Push(root_);
            while (stack.Count > 0)
            {
                Component c = stack.Pop();
                c.DoShowHideEffect = true;
                foreach (Component child in c.Children)
                {
                    stack.Push(child);
                }
            }
            root_.Visible = false;
        }


        public DialogResult DialogResult
        {
            get { return res_; }
        }

        float changeSceneDelay_ = 1;
        float timeChanged_ = NotChanged;
        public float ChangeSceneDelay
        {
            get { return changeSceneDelay_; }
            set { changeSceneDelay_ = value; }
        }

        public override int Update()
        {
            base.Update();
            // The first Update after a result only records the time. Later calls return
            // NextSceneID once the delay has passed; for example, a result at 10 with delay 1
            // returns when now exceeds 11.
            if(res_ != DialogResult.None){
                float now = Game.Timer.Current.Total;
                if (timeChanged_ == NotChanged)
                {
                    timeChanged_ = now;
                }
                else
                {
                    if (timeChanged_ + changeSceneDelay_ < now)
                    {
                        return NextSceneID;
                    }
                }
            }
            return 0;
        }
    }
}
