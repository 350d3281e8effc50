/*
 * Runs one quiz session as a scene state machine driven through ChangeState: an intro splash, then
 * for each quiz a display-and-answer round and a judging effect, and finally a result overlay.
 * Transitions are fired by effect End events, the countdown's TimeOut, each console's
 * AnswerSubmitted and the delay timer checked in Update. The per-format consoles share one array,
 * and only the current quiz's console is shown. When the result overlay ends, Yes restarts on a
 * sheet of the failed quizzes; otherwise Update returns the select scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Sprite = Microsoft.DirectX.Direct3D.Sprite;
using System.Windows.Forms;
using System.Drawing;

namespace QNA {
	public class SessionScreen : Screen {
		const float NextQuizDelay = 1.0f;
		/// <summary>
		/// Sentinel for timeNextQuizDelayStart_ meaning no delay is running.
		/// </summary>
		const float NotInDelay = float.MinValue;

		QuizDisplay   quizDisplay_;
		PointDisplay  pointDisplay_;
		AnswerDisplay answerDisplay_;
		Countdown     countdown_;
		ConsoleBase[] consoles_;
		SortDisplay   sortDisplay_;
		
		SessionSceneID curScene_;
		IQuizSheet sheet_;
		IEnumerator<Quiz> iterator_;
		int quizNumber_;
		SessionResult result_;
		bool terminated_;

		/// <summary>
		/// Creates the displays and one console per quiz format, indexed by the format's numeric
		/// value with null where no console exists. Every console starts hidden and reports answers
		/// to ConsoleBase_AnswerSubmitted.
		/// </summary>
		private void InitializeComponent() {
			quizDisplay_   = new QuizDisplay();
			quizDisplay_.Size = new SizeF(500,  250);
			quizDisplay_.Location = new PointF(150, 30);
			quizDisplay_.Parent = root_;

			pointDisplay_  = new PointDisplay();
			pointDisplay_.Size = new SizeF(160, 160);
			pointDisplay_.Location = new PointF(630, 20);
			pointDisplay_.Parent = root_;

			answerDisplay_ = new AnswerDisplay();
			answerDisplay_.SetBaseline(10, 220, 130);
			answerDisplay_.Parent = root_;

			countdown_ = new Countdown();
			countdown_.Size = new SizeF(400, 28);
			countdown_.Location = new PointF(200, 286);
			countdown_.TimeOut += new EventHandler(Countdown_TimeOut);
			countdown_.Parent = root_;
			
			consoles_ = new ConsoleBase[11];
			consoles_[0]  = new AltConsole();
			consoles_[1]  = new ChoiceConsole();
			consoles_[2]  = null;
			consoles_[3]  = new OrderConsole();
			consoles_[4]  = new Chars4Console();
			consoles_[5]  = new TypingConsole();
			consoles_[6]  = null;
			consoles_[7]  = null;
			consoles_[8]  = new ConnectConsole();
			consoles_[9]  = new MultiAnswerConsole();
			consoles_[10] = new SortConsole();

			foreach (ConsoleBase cons in consoles_) {
				if (cons != null) {
					cons.Parent = root_;
					cons.Visible = false;
					cons.AnswerSubmitted += new EventHandler<AnswerEventArgs>(ConsoleBase_AnswerSubmitted);
				}
			}

			root_.RepeatedBackImageID = TextureID.Background;
		}

		/// <summary>
		/// Formats without their own slot reuse another console: 連想 uses index 1, キュ and エフ use
		/// index 5, and every other format indexes the array directly.
		/// </summary>
		private ConsoleBase GetConsole(QuizFormat fmt) {
			switch (fmt) {
			case QuizFormat.連想:
				return consoles_[1];
			case QuizFormat.キュ: case QuizFormat.エフ:
				return consoles_[5];
			default:
				return consoles_[(int)fmt];
			}
		}


		private void HideAll() {
			// sortDisplay_ exists only during an ordering quiz, hence the null check.
			Component[] comps = { answerDisplay_, quizDisplay_, pointDisplay_, countdown_, sortDisplay_ };
			foreach (Component comp in comps) {
				if (comp != null) {
					comp.Visible = false;
				}
			}
			for (int i = 0; i < consoles_.Length; i++) {
				if (consoles_[i] != null) {
					consoles_[i].Visible = false;
				}
			}
		}

		private void ShowInitial() {
			HideAll();
			quizDisplay_.Visible = true;
			pointDisplay_.Visible = true;
			countdown_.Visible = true;
		}
		
		public SessionScreen(IQuizSheet sheet) {
			sheet_ = sheet;
			InitializeComponent();
			HideAll();
			ChangeState(SessionSceneID.SessionStart);

			// Draws a header strip during quiz scenes. The centre shows the quiz number or the
			// final-quiz label, the right shows NEW! or the success rate, and the left shows the
			// short genre and format name.
			root_.Render += delegate {
				if (iterator_.Current != null && curScene_ != SessionSceneID.Nothing 
					&& curScene_ != SessionSceneID.ShowResult && curScene_ != SessionSceneID.SessionEnd
					&& curScene_ != SessionSceneID.SessionStart) {
					Microsoft.DirectX.Direct3D.Font f = Game.Fonts.GetD3DFont(FontID.Generic);
					RectangleF rect = quizDisplay_.AbsoluteBounds;
					// Spans the quiz display's width, from the top of the screen down to the
					// display's top edge.
					Rectangle target = new Rectangle((int)rect.Left, 0, (int)rect.Width, (int)rect.Y);
					Microsoft.DirectX.Direct3D.DrawTextFormat flags = Microsoft.DirectX.Direct3D.DrawTextFormat.Center | Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter |
						Microsoft.DirectX.Direct3D.DrawTextFormat.SingleLine;
					string text;
					// quizNumber_ is 1 for the first quiz, so in a 20-quiz sheet the quiz with
					// quizNumber_ 20 gets the final label.
					if (quizNumber_ < sheet_.Count) {
						text = string.Format("第 {0} 問", quizNumber_);
					} else {
						text = "最終問題";
					}
					Game.Sprite.Transform = Microsoft.DirectX.Matrix.Identity;
					f.DrawText(Game.Sprite, text, target, flags, Color.White.ToArgb());
					if (iterator_.Current.IsNew) {
						text = "NEW!";
					} else {
						text = string.Format("{0:n1}%", iterator_.Current.RateF);
					}
					f.DrawText(Game.Sprite, text, target, Microsoft.DirectX.Direct3D.DrawTextFormat.Right | Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter |
						Microsoft.DirectX.Direct3D.DrawTextFormat.SingleLine, Color.White.ToArgb());
					text = QuizUtility.GetShortName(iterator_.Current.Genre, iterator_.Current.Format);
					f.DrawText(Game.Sprite, text, target, Microsoft.DirectX.Direct3D.DrawTextFormat.Left | Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter |
						Microsoft.DirectX.Direct3D.DrawTextFormat.SingleLine, Color.White.ToArgb());
				}
			};
		}

		public SessionResult Result {
			get { return result_; }
		}

		private void ChangeState(SessionSceneID nextScene) {
			ChangeState(nextScene, null);
		}

		/// <summary>
		/// Marker passed as arg to make NextQuiz run its second phase; it is compared by reference.
		/// </summary>
		private readonly object NextQuiz_Immediate = new object();
		private void ChangeState(SessionSceneID nextScene, object arg) {
			switch (nextScene) {
			case SessionSceneID.SessionStart: {
				HideAll();

				string t1 = QuizUtility.GetShortName(sheet_.Genre, sheet_.Format);
				string t2 = string.Format("全{0}問", sheet_.Count);
				TextSplashEffect splashEffectT1 = new TextSplashEffect(t1);
				TextSplashEffect splashEffectT2 = new TextSplashEffect(t2);

				//スポーツ100
				if (sheet_.Genre == QuizGenre.スポ && sheet_.Format == QuizFormat.多答 && sheet_.Count == 100) {
					// Replaces both splash texts with the strings from GetSpecialMsg and tints
					// them crimson.
					GetSpecialMsg(out t1, out t2);
					splashEffectT1.Text = t1;
					splashEffectT2.Text = t2;
					splashEffectT1.CenterColor = splashEffectT2.CenterColor = Color.Crimson;
				}

				ZSplashEffect splashEffectZoom = new ZSplashEffect();

				// Timeline: first text at 1 s, second at 3 s, zoom at 6 s. The second text's End
				// shows the quiz panels, and the zoom's End starts the first quiz.
				splashEffectT1.Delay =      1.0f;
				splashEffectT2.Delay =      3.0f;
				splashEffectZoom.Delay = 6.0f;

				splashEffectT1.GrowSpan = splashEffectT2.GrowSpan = 0.5f;
				splashEffectZoom.GrowSpan = 0.3f;
				splashEffectT1.StaySpan = splashEffectT2.StaySpan = 1.0f;
				splashEffectZoom.StaySpan = 1.5f;
				splashEffectT1.FadeSpan = splashEffectT2.FadeSpan = 0.5f;
				splashEffectZoom.FadeSpan = 0.1f;

				splashEffectT1.FitTimeout();
				splashEffectT2.FitTimeout();
				splashEffectZoom.FitTimeout();

				splashEffectZoom.NextSceneID = 0;
				overlay_ = OverlaySet.Cat(splashEffectT1, splashEffectT2, splashEffectZoom);
				overlay_.Begin();

				splashEffectT2.End += delegate {
					ShowInitial();
				};
				splashEffectZoom.End += delegate {
					ChangeState(SessionSceneID.NextQuiz);
				};
				
				//シートイテレータを取得
				iterator_ = sheet_.GetEnumerator();
				// Resetting the iterator, counters and result here lets a restart from the result
				// overlay begin afresh on the failures sheet.
				quizNumber_ = 0;
				countdown_.Time = Countdown.MaxTime;
				pointDisplay_.Point = 0;
				result_ = new SessionResult();
				break;
			}
			case SessionSceneID.NextQuiz: {
				if (overlay_ != null) overlay_ = null;

				// NextQuiz runs in two phases: first it tears down the old quiz and advances, then
				// Update calls back with NextQuiz_Immediate after NextQuizDelay seconds to set up
				// the new one.
				if (arg != NextQuiz_Immediate) {
					
					//回答表示を終了し
					//いま使っているコンソールを消す
					answerDisplay_.EndShowAnswer();
					if (iterator_.Current != null) {
						GetConsole(iterator_.Current.Format).Visible = false;
					}

					// When the sheet runs out the session ends at once. Otherwise the delay timer
					// starts, and Update calls back with NextQuiz_Immediate once more than
					// NextQuizDelay seconds have passed.
					if (iterator_.MoveNext()) {
						quizNumber_++;
						timeNextQuizDelayStart_ = Game.Timer.Current.Total;
					} else {
						ChangeState(SessionSceneID.SessionEnd);
					}

					

					// The sort display is created per ordering quiz, so it is removed and disposed
					// before the next quiz.
					if (sortDisplay_ != null) {
						root_.Children.Remove(sortDisplay_);
						sortDisplay_.Dispose();
						sortDisplay_ = null;
					}
				} else {
					//問題をセット
					Quiz q = iterator_.Current;
					ConsoleBase cb = GetConsole(q.Format);
					cb.Reset();
					cb.Visible = true;
					cb.SetQuiz(q); //this is IMPORTANT!
					quizDisplay_.ShowQuiz(q);
					countdown_.SafeTime = PointingMgr.CalcSafeTime(q);
					countdown_.Start();

					if (q.Format == QuizFormat.順番) {
						int count = ((Q順番Quiz)q).Choices.Count;
						sortDisplay_ = new SortDisplay(count);
						sortDisplay_.Parent = root_;
						sortDisplay_.Connect((SortConsole)GetConsole(QuizFormat.順番));
						// Centred on the 800-pixel width and placed 5 pixels above the quiz
						// display's bottom edge.
						float x = (800 - sortDisplay_.Width) / 2;
						float y = quizDisplay_.AbsoluteBounds.Bottom - sortDisplay_.Height - 5;
						sortDisplay_.Location = new PointF(x, y);
					}
				}
				break;
			}
			case SessionSceneID.AnswerSubmitted: {
				countdown_.Stop();
				AnswerEventArgs answerArg = (AnswerEventArgs)arg;
				// Correctness is judged now but acted on only when the magic effect ends, so
				// Correct or Wrong follows after the 3.5 s effect.
				bool right = iterator_.Current.IsCorrectAnswer(answerArg.Answer);

				ExplosionEffect expEffect = new ExplosionEffect();
				MagicEffect magEffect = new MagicEffect();

				expEffect.Delay = 0f;
				expEffect.GrowSpan = 1f;
				expEffect.FadeSpan = 0f;
				expEffect.StaySpan = 0f;
				expEffect.Timeout = 1f;
				expEffect.CenterPosition = answerArg.EventLocation;

				magEffect.Delay = 0f;
				magEffect.GrowSpan = 0.7f;
				magEffect.FadeSpan = 0.5f;
				magEffect.StaySpan = 2f;
				magEffect.Timeout = 3.5f;
				magEffect.NextSceneID = 0;
				magEffect.CenterPosition = answerArg.EventLocation;

				magEffect.End += delegate {
					if (right) {
						ChangeState(SessionSceneID.Correct);
					} else {
						ChangeState(SessionSceneID.Wrong);
					}
				};

				overlay_ = OverlaySet.Cat(expEffect, magEffect);
				overlay_.Begin();
				break;
			}
			case SessionSceneID.Correct:
			case SessionSceneID.TimeOut:
			case SessionSceneID.Wrong: {
				if (nextScene == SessionSceneID.Correct) {
					overlay_ = new CircleEffect();
				} else if (nextScene == SessionSceneID.TimeOut) {
					overlay_ = new TimeoutEffect();
				} else {
					overlay_ = new CrossEffect();
				}

				BaseEffect effect = (BaseEffect)overlay_;
				effect.Delay = 0f;
				effect.GrowSpan = 1.5f;
				effect.StaySpan = 1.7f;
				effect.FadeSpan = 0.2f;
				effect.Timeout = 4.5f;
				effect.NextSceneID = 0;
				effect.End += delegate {
					ChangeState(SessionSceneID.NextQuiz);
				};
				effect.Begin();

				Quiz q = iterator_.Current;
				if (nextScene == SessionSceneID.Correct) {
					float rate = PointingMgr.CalcPointRate(q, countdown_.Time);
					// Each quiz is worth 100 divided by the sheet size, scaled by the rate: with
					// 20 quizzes and a rate of 0.5 the player gains 2.5 points.
					float point = 100f / sheet_.Count * rate;
					pointDisplay_.Point += point;
					q.SuccCount++;
					result_.SuccCount++;
					result_.Point = pointDisplay_.Point;
				} else {
					answerDisplay_.StartShowAnswer(q.FormattedAnswer);
					q.FailCount++;
					result_.FailCount++;
					result_.Failures.Add(q);
				}
				quizDisplay_.Clear();
				GetConsole(q.Format).Visible = false;
				countdown_.Rewind();
				if (q.Format == QuizFormat.線結) {
					((ConnectConsole)GetConsole(QuizFormat.線結)).ClearLines();
				} else if (q.Format == QuizFormat.順番) {
					sortDisplay_.Visible = false;
				}
				break;
			}
			case SessionSceneID.ShowResult:
			case SessionSceneID.SessionEnd: {
				// Saves the sheet, whose quizzes had their SuccCount and FailCount raised during
				// the rounds.
				sheet_.Save();

				HideAll();
				if (overlay_ != null) {
					overlay_.Shutdown();
				}

				overlay_ = new SessionResultOverlay(result_);
				overlay_.NextSceneID = 0;
				overlay_.End += delegate(object s, EventArgs e) {
					SessionResultOverlay sender = s as SessionResultOverlay;
					// Yes builds a ListSheet from the current sheet and this session's failures
					// and restarts at SessionStart. Any other answer sets terminated_ for Update
					// to act on.
					if (sender.DialogResult == DialogResult.Yes) {
						sheet_ = new ListSheet(sheet_, result_.Failures);
						ChangeState(SessionSceneID.SessionStart);
					} else {
						terminated_ = true;
					}
				};
				overlay_.Begin();

				break;
			}
			default:
				throw new Exception("セッション状態変数が異常です");
			}
			curScene_ = nextScene;
		}

		private void Countdown_TimeOut(object sender, EventArgs e) {
			ChangeState(SessionSceneID.TimeOut);
		}

		private void ConsoleBase_AnswerSubmitted(object sender, AnswerEventArgs e) {
			ChangeState(SessionSceneID.AnswerSubmitted, e);
		}

		float timeNextQuizDelayStart_ = NotInDelay;
		public override int Update() { //sessionscreen update
			base.Update();

			//次掲示候補
			if (timeNextQuizDelayStart_ != NotInDelay) {
				// Phase two fires on the first update where the elapsed time exceeds
				// NextQuizDelay. The sentinel is restored before the call so it fires only once.
				float elapsed = Game.Timer.Current.Total - timeNextQuizDelayStart_;
				if (elapsed > NextQuizDelay) {
					timeNextQuizDelayStart_ = NotInDelay;
					ChangeState(SessionSceneID.NextQuiz, NextQuiz_Immediate);
				}
			}

			// Returning SceneID.Select leaves this screen; 0 keeps it running.
			if (terminated_) return (int)SceneID.Select;

			return 0;
		}

		/// <summary>
		/// Builds the two special splash texts by XOR-ing each table entry with one fixed mask and
		/// appending the result as a char.
		/// </summary>
		private void GetSpecialMsg(out string text1, out string text2) {
			{
				int[] ints = { -889287969, -889288135, -889305623, -889287971, -889287948, -889288000, -889305623, -889305623, -889305623, -889305623 };
				StringBuilder builder = new StringBuilder();
				foreach (int i in ints) builder.Append((char)(i ^ -889275714));
				text1 = builder.ToString();
			}

			{
				int[] ints = { -889288185, -889288093, -889265244, -889273878, -889305681, -889305682, -889305682, -889262095, -889305623, -889305623, -889305623 };
				StringBuilder builder = new StringBuilder();
				foreach (int i in ints) builder.Append((char)(i ^ -889275714));
				text2 = builder.ToString();
			}
		}
	}
}
