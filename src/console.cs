/*
 * Provides the answer-input panels shown for a quiz: a free-typing box, a base for four-button
 * multiple choice, and a grid of character tiles. ConsoleBase owns a background child and raises
 * AnswerSubmitted through Submit. It also walks the child tree to reset or flag components. Reset
 * re-enables input and shows the background that submitting hid. Each derived constructor attaches
 * its children first and then calls OnConstructorTail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

namespace QNA {

public abstract class ConsoleBase : Component, IResettable {

	public static readonly PointF ConsoleCenterPosition = new PointF(400, 453);

	public const float ConsoleHeight = 220;

	private Component back_;

	public ConsoleBase()
	{
		back_ = new Component();
		back_.BackImageID = TextureID.ConsoleBack;
		back_.BackColor = new Blender(Blender.CvWhite);
		back_.Parent = this;
		Height = ConsoleHeight;
	}

	protected override void OnResize()
	{
		base.OnResize();
		back_.Size = Size;
	}

	public event EventHandler<AnswerEventArgs> AnswerSubmitted;

	/// <summary>
	/// The background is hidden before the event fires; each handler receives the answer and a
	/// screen location.
	/// </summary>
	protected void Submit(object answer, PointF location)
	{
		OnSubmittingAnswer();

		if (AnswerSubmitted != null) {
			AnswerSubmitted(this, new AnswerEventArgs(answer, location));
		}
	}

	protected virtual void OnSubmittingAnswer()
	{
		back_.Visible = false;
	}

	public virtual void Reset()
	{
		// Depth-first walk without recursion. The console itself is skipped because this virtual
		// Reset is already running for it, and calling it again would recurse forever. Derived
		// overrides clear their own state and then call this.
		var stack = new Stack<Component>();
		stack.Push(this);

		while (stack.Count > 0) {
			var comp = stack.Pop();
			if (comp != this && comp is IResettable) {
				(comp as IResettable).Reset();
			}
			foreach (var child in comp.Children) {
				stack.Push(child);
			}
		}

		back_.Visible = true;
	}

	protected virtual void OnConstructorTail()
	{
		// Marks the console and every descendant, so it must run after all children are attached;
		// children added later stay unmarked.
		var stack = new Stack<Component>();
		stack.Push(this);

		while (stack.Count > 0) {
			var comp = stack.Pop();
			comp.DoShowHideEffect = true;

			foreach (var child in comp.Children) {
				stack.Push(child);
			}
		}
	}

	public abstract void SetQuiz(Quiz quiz);

}

public class TypingConsole : ConsoleBase {

	private EditBox edit_;

	private OKButton ok_;

	public TypingConsole()
	{
		this.Width = 500;
		this.CenterPosition = ConsoleBase.ConsoleCenterPosition;

		edit_ = new EditBox();
		edit_.Size = new SizeF(400, 60);
		edit_.Location = new PointF((Width - edit_.Width) / 2, 30);
		edit_.Parent = this;
		edit_.KeyDown +=
			(s, e) =>
			{
				// Enter submits the same way the OK button does.
				if (e.KeyCode == Keys.Return) {
					ok_.TryPress();
				}
			};

		ok_ = new OKButton();
		ok_.Location = new PointF((Width - ok_.Width) / 2, Height - ok_.Height - 30);
		ok_.Parent = this;
		ok_.Pressed +=
			(s, e) =>
			{
				// The box is disabled so the text cannot change after submitting. When an IME mode
				// is set, the text goes through Ime.Convert with the hira flag true only for Hira.
				edit_.Enabled = false;
				if (edit_.ImeMode != ImeMode.NoControl) {
					var hira = (edit_.ImeMode == ImeMode.Hira);
					edit_.Text = Ime.Convert(edit_.Text, hira, false);
				}
				Submit(edit_.Text, ok_.PointToScreen(e.Location));
			};

		OnConstructorTail();
	}

	public override void Reset()
	{
		edit_.Text = "";
		edit_.Enabled = true;
		base.Reset();
	}

	public override void SetQuiz(Quiz quiz)
	{
		// Throws only when the format is none of the three listed and the answer is empty. The
		// answer's first character picks the IME mode: hiragana gives Hira, katakana gives Kata,
		// and anything else gives None.
		if (quiz.Format != QuizFormat.タイ && quiz.Format != QuizFormat.キュ && quiz.Format != QuizFormat.エフ && quiz.Answer.Length == 0) {
			throw new ArgumentException();
		}
		char initial = quiz.Answer[0];

		if ('あ' <= initial && initial <= 'ん') {
			edit_.ImeMode = ImeMode.Hira;
		}
		else if ('ア' <= initial && initial <= 'ン') {
			edit_.ImeMode = ImeMode.Kata;
		}
		else {
			edit_.ImeMode = ImeMode.None;
		}
	}

}

public abstract class ChoiceConsoleBase : ConsoleBase {

	public const float Margin = 20;

	public const float Spacing = 10;

	protected List<ChoiceButton> buttons_;

	public ChoiceConsoleBase()
	{
		this.Width = 430;
		this.CenterPosition = ConsoleBase.ConsoleCenterPosition;

		PointF pos = new PointF(Margin, Margin);
		// The base constructor has already set Height to ConsoleHeight. With 220, each button is
		// (220 - 70) / 4 = 37.5 high and 390 wide, at Y = 20, 67.5, 115 and 162.5.
		SizeF size = new SizeF(this.Width - 40, (Height - 40 - 30) / 4);

		buttons_ = new List<ChoiceButton>(4);
		for (int i = 0; i < 4; i++) {
			var btn = new ChoiceButton();
			btn.Location = pos;
			btn.Size = size;
			btn.Parent = this;
			btn.CanRelease = false;
			btn.DefaultCanRelease = false;
			btn.Pressed += ChoiceButton_Pressed;
			buttons_.Add(btn);
			pos.Y += size.Height + Spacing;
		}

		// Each button listens for the key configured for its position in settings.
		buttons_[0].ListenKeys = Game.Settings.Keyboard.ChoiceA;
		buttons_[1].ListenKeys = Game.Settings.Keyboard.ChoiceB;
		buttons_[2].ListenKeys = Game.Settings.Keyboard.ChoiceC;
		buttons_[3].ListenKeys = Game.Settings.Keyboard.ChoiceD;

		OnConstructorTail();
	}

	/// <summary>
	/// Adapts the event signature to the typed overload that derived consoles implement.
	/// </summary>
	private void ChoiceButton_Pressed(object sender, MouseEventArgs e)
	{
		ChoiceButton_Pressed(sender as ChoiceButton, e);
	}

	protected abstract void ChoiceButton_Pressed(ChoiceButton sender, MouseEventArgs e);

	public override void SetQuiz(Quiz quiz)
	{
		var cq = quiz as QChoiceQuiz;
		if (cq == null) {
			throw new ArgumentException();
		}

		int i = 0;
		// Shows one button per choice in order and hides the rest of the four.
		for (; i < cq.Choices.Count; i++) {
			buttons_[i].Visible = true;
			buttons_[i].Text = cq.Choices[i];
		}

		for (; i < 4; i++) {
			buttons_[i].Visible = false;
		}
	}

}

public class Chars4Console : ConsoleBase {

	private const int NumRows = 2;

	private const int NumCols = 5;

	private const int MaxStrLen = 10;

	Chars4Button[] buttons_;

	StringBuilder ans_ = new StringBuilder();

	List<Chars4Button> pressedBtns_ = new List<Chars4Button>(4);

	public Chars4Console()
	{
		// Two rows of five 80-pixel tiles sit on a 92-pixel pitch with a 24-pixel margin. That
		// gives 24 + 4*92 + 80 + 24 = 496 wide, matching Width, and 24 + 92 + 80 + 24 = 220 high,
		// matching ConsoleHeight.
		float x = 24, y = 24;
		int k = 0;
		buttons_ = new Chars4Button[MaxStrLen];
		for (int i = 0; i < NumRows; i++) {
			for (int j = 0; j < NumCols; j++) {
				var b = new Chars4Button();
				b.Visible = false;
				b.Parent = this;
				b.Size = new SizeF(80, 80);
				b.Location = new PointF(x, y);
				b.Pressed += Chars4Button_Pressed;
				buttons_[k++] = b;
				x += 92;
			}
			x = 24;
			y += 92;
		}

		Width = 496;
		CenterPosition = ConsoleBase.ConsoleCenterPosition;

		OnConstructorTail();
	}

	void Chars4Button_Pressed(object s, MouseEventArgs e)
	{
		var btn = (Chars4Button)s;
		ans_.Append(btn.Text);
		pressedBtns_.Add(btn);

		// The answer is complete at four characters. Other pressed tiles are disabled, untouched
		// tiles are hidden, and the last tile is kept from releasing; then the text is submitted.
		if (ans_.Length >= 4) {
			foreach (var b in buttons_) {
				if (b == btn) {
					continue;
				}
				else if (pressedBtns_.Contains(b)) {
					b.Enabled = false;
				}
				else {
					b.Visible = false;
				}
			}
			btn.CanRelease = false;
			Submit(ans_.ToString(), btn.PointToScreen(e.Location));
		}
	}

	public override void Reset()
	{
		// Clears the collected characters and pressed list; base.Reset then resets the child tiles
		// and shows the background again.
		ans_ = new StringBuilder(4);
		pressedBtns_.Clear();
		base.Reset();
	}

	public override void SetQuiz(Quiz quiz)
	{
		if (quiz.Format != QuizFormat.四字) {
			throw new ArgumentException();
		}
		if (quiz.Answer.Length != 4) {
			throw new ArgumentException("答えが四文字ではない");
		}

		// Answer plus extra characters. Over ten, all four answer characters are kept and at most
		// six shuffled extras are added; with 9 extras, 13 characters shrink to 4 + 6 = 10.
		string text = quiz.Answer + quiz.Extra;
		if (text.Length > MaxStrLen) {
			text = quiz.Answer;
			string shuffled = QuizUtility.Shuffle(quiz.Extra);
			int n = Math.Min(shuffled.Length, 6);
			text += shuffled.Substring (0, n);
		}

		SetText(text);
	}

	public void SetText(string text)
	{
		// The letters are shuffled so the answer does not sit in order. text must be at most
		// MaxStrLen long, one tile per character, and the remaining tiles are hidden.
		text = QuizUtility.Shuffle(text);

		int i = 0;
		for (; i < text.Length; i++) {
			buttons_[i].Text = text[i].ToString();
			buttons_[i].Visible = true;
			buttons_[i].Enabled = true;
		}
		for (; i < MaxStrLen; i++) {
			buttons_[i].Visible = false;
		}
	}

}

} // namespace QNA
