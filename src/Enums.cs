namespace QNA
{
    /// <summary>
    /// The names are the quiz file's words; ノンジャンル stands for all genres.
    /// </summary>
    public enum QuizGenre
    {
        アニ, スポ, 芸能, 雑学, 学問, ノンジャンル
    }

    /// <summary>
    /// The names are the quiz file's words, in SessionScreen's console slot order; ランダム stands
    /// for all formats.
    /// </summary>
    public enum QuizFormat
    {
        二択, 四択, 連想, 並替, 四字, タイ, キュ, エフ, 線結, 多答, 順番, ランダム
    }

    /// <summary>
    /// Zero from Screen.Update means stay on the current scene.
    /// </summary>
    public enum SceneID
    {
        NoChange = 0, LogoSplash, Title, Select, Session
    }

    public enum SessionSceneID
    {
        SessionStart, NextQuiz, AnswerSubmitted, Correct, Wrong, TimeOut, ShowResult, SessionEnd, Nothing
    }

    /// <summary>
    /// Indexes Blender's colours and the offsets of Component, so the values run from 0 to 4.
    /// </summary>
    public enum VisualState
    {
        Normal, MouseOver, Pressed, Disabled, Hidden
    }

    public enum EventType
    {
        MouseUp, MouseDown, MouseMove, KeyUp, KeyDown, KeyPress
    }

    /// <summary>
    /// In the order of SelectScreen's radio buttons.
    /// </summary>
    public enum LimitAlgorithm
    {
        Random, FewCorrect, ManyWrong, LowRate
    }

    /// <summary>
    /// The names are the captions of MessageBoxOverlay's buttons.
    /// </summary>
    public enum MessageBoxButtonID
    {
        OK, Cancel, Yes, No, _NumButtons
    }

    /// <summary>
    /// NoControl is None: the typed text is used as it is.
    /// </summary>
    public enum ImeMode
    {
        None, Hira, Kata, NoControl = None
    }

    /// <summary>
    /// In FontManager's array order.
    /// </summary>
    public enum FontID
    {
        Generic, Choice, Ordering, Chars4, Typing, CubeFace_N, CubeFace_T, Effect, Answer, OK, UI, None
    }

    /// <summary>
    /// Batches are consecutive (ten digits and the point), and each DualImageButton image is
    /// followed by its pressed image.
    /// </summary>
    public enum TextureID
    {
        BtnAlt1, BtnAlt2, Btn4Ch1, Btn4Ch2, BtnOrd, BtnOK1, BtnOK2,
        CountdownBack, QuizFrame, ConsoleBack, AnswerBody, AnswerFoot, Background, Circle, Cross, QuizBack,
        CharBox,
        Point0, Point1, Point2, Point3, Point4, Point5, Point6, Point7, Point8, Point9, PointDot,
        Label0, Label1, Label2, Label3, Label4, Label5, Label6, Label7, Label8, Label9, LabelDot,
        LabelPer, LabelPer2, LabelPer3, LabelRate, LabelNew,
        Time0, Time1, Time2, Time3, Time4, Time5, Time6, Time7, Time8, Time9, TimeDot, TimeLabel,
        InfoIcon, WarningIcon, ErrorIcon, QuestionIcon,
        DxutBtnBack, DxutBtnFore, EditBox, UpArrow, DownArrow, NumberBox, CheckBoxBox, CheckBoxChk, RadioBtnBox, RadioBtnChk,
        DialogBack, PointBack, LightBall, Beam, Connect, Timeout,
        Explosion, Magic,
        _NumID
    }
}
