/*
 * Shows a label, a bar and digits for a time that counts down from MaxTime once Start is called,
 * raising TimeOut when it reaches zero. Rewind animates the value down to zero and back up to
 * MaxTime at RewindSpeedRate times the elapsed time. OnUpdate advances this state machine each
 * frame, then copies the value into the bar rate and the number box.
 */
using Microsoft.DirectX;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QNA {
	public class Countdown : Component {
		public const float MaxTime = 20;
		private const float RewindSpeedRate = 9;
		private float time_, safetime_;
		private float starttime_;
		private State state_;
		private Bar bar_ = new Bar();
		private DecimalBox foot_ = new DecimalBox();
		private PictureBox head_ = new PictureBox();

		private enum State {
			None,
			Countdown,
			Rewind1,
			Rewind2
		};

		public event EventHandler TimeOut;

		public Countdown() {
			BackImageID = TextureID.CountdownBack;

			head_.Size = new SizeF(40, 12);
			head_.TextureID = TextureID.TimeLabel;
			head_.Parent = this;

			foot_.Size = new SizeF(45, 12);
			foot_.Offset = TextureID.Time0;
			foot_.Parent = this;

			bar_.Parent = this;
			DoLayout();
		}

		public float Time {
			get { return time_; }
			set { time_ = value; }
		}

		public float SafeTime {
			get { return safetime_; }
			set { safetime_ = value; }
		}

		/// <summary>
		/// Children are placed from the current size, so OnMove and OnResize rerun this; the bar
		/// gets the width left after both labels, the two 8-unit margins and 10 units of gaps.
		/// </summary>
		private void DoLayout() {
			head_.Location = new PointF(8, (Height - head_.Height) / 2);
			foot_.Location = new PointF(Width - 8 - foot_.Width, (Height - foot_.Height) / 2);

			bar_.X = head_.Right + 5;
			bar_.Y = (Height - 15) / 2;
			bar_.Width = Width - (head_.Width + foot_.Width + 8 + 8 + 10);
			bar_.Height = 15;
		}

		protected override void OnMove() {
			base.OnMove();
			DoLayout();
		}

		protected override void OnResize() {
			base.OnResize();
			DoLayout();
		}

		public void Start() {
			state_ = State.Countdown;
			starttime_ = Game.Timer.Current.Total;
		}

		public void Stop() {
			state_ = State.None;
		}

		public void Rewind() {
			state_ = State.Rewind1;
			bar_.Blink = false;
		}

		internal override void OnUpdate(GameTime time) {
			base.OnUpdate(time);

			switch (state_) {
				case State.Countdown:
					// Remaining time is taken from total time since Start rather than summed frame
					// steps.
					time_ = MaxTime - (time.Total - starttime_);
					if (time_ <= 0) {
						time_ = 0;
						// CAUTION: stateがTimeOut内で変更されることがあるので、ちゃんとcaseを戻してやる
						state_ = State.None;
						if (TimeOut != null)
							TimeOut(this, EventArgs.Empty);
						break;
					}
					// Warn turns on once more than safetime_ seconds have passed; with SafeTime 5
					// that is when the remaining time falls below 15.
					if (time_ < (MaxTime - safetime_))
						bar_.Warn = true;
					break;
				case State.Rewind1:
					// Rewind1 drains to zero, then Rewind2 refills to MaxTime and turns blinking
					// back on.
					time_ -= (time.Elapsed * RewindSpeedRate);
					if (time_ <= 0) {
						time_ = 0;
						state_ = State.Rewind2;
						bar_.Warn = false;
					}
					break;
				case State.Rewind2:
					time_ += (time.Elapsed * RewindSpeedRate);
					if (time_ >= MaxTime) {
						time_ = MaxTime;
						state_ = State.None;
						bar_.Blink = true;
					}
					break;
				default:
					throw new Exception();
				case State.None:
					break;
			}

			bar_.Rate = time_ / MaxTime;
			foot_.Value = time_;
		}
	}
}
