/*
 * Runs the whole application. It loads settings, creates the window, Direct3D device, sprite,
 * fonts and textures, then loops: update the timer and current screen, render, repeat until exit.
 * The current screen's Update returns a scene ID, where nonzero means switch, and ChangeScene
 * builds the next screen. Services live in static fields read through static properties, so
 * Initialize must finish before other code uses them. After the loop, the quiz sheet and settings
 * are saved.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace QNA {
public class Game : IDisposable {

	private static readonly bool UseSettingsFile = true;

	public const string SettingsPath = "settings.xml";

	/// <summary>
	/// Static and writable, so the quiz file path can be changed before a scene loads it.
	/// </summary>
	public static string QuizDataPath = "Content/quiz.csv";

	private Screen screen_;

	private SceneID sceneID_;

	/// <summary>
	/// Holds the filtered sheet used by the running session; OnEndRun saves it if set.
	/// </summary>
	private IQuizSheet sheet_;

	private static Settings settings_;

	private static Game instance_;

	private static Device device_;

	private static Sprite sprite_;

	private static GameTimer timer_;

	private static GameWindow window_;

	private static FontManager fonts_;

	private static TextureManager texmgr_;

	/// <summary>
	/// Set after a scene switch so the pass that built the new screen does not render it. Run
	/// clears the flag, and drawing resumes on the next pass, after the new screen's first Update.
	/// </summary>
	public static bool SkipRendering;

	public Game() { }

	protected virtual void OnBeginRun()
	{
		ChangeScene(SceneID.LogoSplash);
	}

	private void OnEndRun()
	{
		if (sheet_ != null) {
			sheet_.Save();
		}
	}

	private void OnCreateDevice()
	{
		// Alpha blending by source alpha is on for all drawing. Lighting is off and culling
		// disabled, so pre-transformed colored vertices draw whatever their winding.
		device_.RenderState.AlphaBlendEnable = true;
		device_.RenderState.SourceBlend = Blend.SourceAlpha;
		device_.RenderState.DestinationBlend = Blend.InvSourceAlpha;
		device_.RenderState.Lighting = false;
		device_.RenderState.CullMode = Cull.None;
	}

	protected virtual void OnUpdate()
	{
		if (screen_ == null) {
			return;
		}
		// Zero means stay on the current screen.
		int nextSceneID = screen_.Update();
		if (nextSceneID != 0) {
			ChangeScene((SceneID)nextSceneID);
		}
	}

	protected virtual void OnRender()
	{
		if (screen_ != null) {
			screen_.Render();
		}
	}

	private void ChangeScene(SceneID nextSceneID)
	{
		switch(nextSceneID) {
		case SceneID.LogoSplash:
			if (screen_ != null) {
				screen_.Shutdown();
			}
			screen_ = new LogoSplashScreen();
			sceneID_ = SceneID.LogoSplash;
			break;

		case SceneID.Title:	// エラーなく完了したならば次は Select。
		case SceneID.Select:	// 質問セット選択画面に戻ったとき。
			if (screen_ != null) {
				screen_.Shutdown();
			}
			// The sheet is reloaded from disk each time this scene is entered. On failure, a
			// message overlay replaces the screen, and its OK button exits the game.
			var sheet = FileSheet.Load(QuizDataPath);
			if (sheet == null) {
				// ひとまずクイズデータのパスを変えられるようになっているので、
				// このパスがおかしいというメッセージを出す。
				string msg = String.Format(
					"クイズデータファイル ({0}) の読み込みに失敗しました", QuizDataPath);
				var w = new MessageBoxOverlay(
					msg, "QNA",
					MessageBoxIcon.Stop, MessageBoxButtons.OK);
				w.SetCallback(MessageBoxButtonID.OK, () => { Exit(); });
				w.NextSceneID = 0;
				w.Begin();

				screen_ = w;
			}
			else {
				screen_ = new SelectScreen(sheet);
				SkipRendering = true;
			}
			break;

		case SceneID.Session:	// 挑戦メニュー画面を経て、挑戦開始。
			// Session can only follow the select screen; its filtered sheet becomes sheet_, which
			// is saved on exit.
			if (screen_ is SelectScreen) {
				sheet_ = (screen_ as SelectScreen).GetFilteredSheet();
			}
			else {
				throw new Exception();
			}
			screen_.Shutdown();
			screen_ = new SessionScreen(sheet_);
			SkipRendering = true;
			break;

		case SceneID.NoChange:
		// NoChange and any unlisted ID are treated as corrupt state and throw with the current and
		// requested IDs.
		default:
			throw new Exception(String.Format(
				"ゲーム状態管理変数が異常です{0}curr={1}{0}next={2}",
				Environment.NewLine, sceneID_, nextSceneID));
		}
	}

	public static Game Instance {
		get { return instance_; }
	}

	public static Microsoft.DirectX.Direct3D.Device Device {
		get { return device_; }
	}

	public static Microsoft.DirectX.Direct3D.Sprite Sprite {
		get { return sprite_; }
	}

	public static GameTimer Timer {
		get { return timer_; }
	}

	public static GameWindow Window {
		get { return window_; }
	}

	public static FontManager Fonts {
		get { return fonts_; }
	}

	public static TextureManager Textures {
		get { return texmgr_; }
	}

	public static Settings Settings {
		get { return settings_; }
	}

	public bool Initialize()
	{
		try {
			instance_ = this;

			// A missing settings file falls back to defaults silently; the message appears only
			// when the file exists but fails to load. Settings come first because the timer,
			// window and device all read them.
			if (UseSettingsFile) {
				settings_ = Settings.Load(SettingsPath);
				if (settings_ == null) {
					if (File.Exists(SettingsPath)) {
						MessageBox.Show("settings.xml の読み込みに失敗しました" + Environment.NewLine +
							"代わりにデフォルトの設定を使います", "QNA",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					settings_ = new Settings();
				}
			}
			else {
				settings_ = new Settings();
			}

			timer_ = new GameTimer();
			timer_.SpeedRate = settings_.Game.SpeedRate;

			window_ = CreateWindow();
			device_ = new Device(
				settings_.DirectX.Adapter,
				settings_.DirectX.DeviceType,
				window_.Handle,
				settings_.DirectX.CreateFlags,
				settings_.DirectX.GetPresentParams()
			);

			// Render states must be set right after creation, before anything draws.
			OnCreateDevice();

			fonts_ = new FontManager();
			fonts_.Load();

			texmgr_ = new TextureManager();
			texmgr_.Initialize();

			sprite_ = new Sprite(device_);

			Debug.Initialize();

			return true;
		}
		catch(Exception e) {
			string msg = "初期化に失敗しました";
			if (e is Direct3DXException) {
				msg = "Direct3D の" + msg;
			}
			msg += Environment.NewLine + Environment.NewLine;
			msg += e.Message;

			MessageBox.Show(msg, e.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return false;
		}
	}

	private GameWindow CreateWindow()
	{
		var window = new GameWindow();

		window.KeyDown +=
			(s, e) =>
			{
				// Keys are compared with the configured bindings; the boss key exits through the
				// same flag as a normal exit.
				if (e.KeyCode == settings_.Keyboard.ToggleFullscreen) {
					ToggleFullscreen();
				}
				else if (e.KeyCode == settings_.Keyboard.BossKey) {
					Exit();
				}
			};

		window.Resize +=
			(s, e) =>
			{
				var form = (Form)s;
				// Maximizing is turned into a fullscreen switch: the window is first set back to
				// Normal, then fullscreen is toggled.
				if (form.WindowState != FormWindowState.Maximized) {
					return;
				}
				window_.WindowState = FormWindowState.Normal;
				ToggleFullscreen();
			};

		window.Paint +=
			(s, e) =>
			{
				if (CanRender()) {
					Render();
				}
			};

		window.FormClosing +=
			(s, e) =>
			{
				// The game clock is stopped while the confirm dialog is open, and stays stopped
				// after it if the Pause key paused the game. The close is always cancelled here;
				// a Yes answer only sets the exit flag, so the loop ends on its own and settings
				// still get saved.
				timer_.Stop();
				var ret = MessageBox.Show("終了しますか？", "QNA",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (!pausedByKey_) {
					timer_.Start();
				}
				if (ret == DialogResult.Yes) {
					Exit();
				}
				e.Cancel = true;
			};

		window.KeyDown += TogglePause;

		// The first run centers the window and clears the flag, which is saved at the end of Run;
		// later runs use the stored location.
		if (settings_.Game.FirstRun) {
			settings_.Game.FirstRun = false;
			window.StartPosition = FormStartPosition.CenterScreen;
		}
		else {
			window.StartPosition = FormStartPosition.Manual;
			window.Location = settings_.Game.WindowLocation;
		}

		return window;
	}

	bool pausedByKey_ = false;

	/// <summary>
	/// pausedByKey_ records a key-driven pause, so code that stops the timer for its own reasons
	/// does not restart it while paused.
	/// </summary>
	private void TogglePause(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == settings_.Keyboard.TogglePause) {
			if (pausedByKey_) {
				pausedByKey_ = false;
				timer_.Start();
			}
			else {
				pausedByKey_ = true;
				timer_.Stop();
			}
		}
	}

	public void Run()
	{
		if (!Initialize()) {
			return;
		}

		window_.Show();
		timer_.Start();

		OnBeginRun();

		// The loop ends when Exit sets the flag or CanRender reports the device unusable. Holding
		// Ctrl runs the clock at three times the configured speed, so 1.0 becomes 3.0, and the
		// speed reverts on release.
		while (!exitPending_ && CanRender()) {
			if ((Control.ModifierKeys & Keys.Control) != 0) {
				timer_.SpeedRate = settings_.Game.SpeedRate * 3;
			}
			else {
				timer_.SpeedRate = settings_.Game.SpeedRate;
			}
			timer_.Update();
			OnUpdate();
			if (SkipRendering) {
				SkipRendering = false;
			}
			else {
				Render();
			}
			// Pumps window messages so the key, paint and close handlers run inside the loop; the
			// 1 ms sleep yields the CPU.
			Application.DoEvents();
			Thread.Sleep(1);

			nFrames_++;
			// time_ is the next whole second of real time. Once that second has passed, the frames
			// counted since the last report are printed if showFPS_ is on.
			if (timer_.Current.RealTotal > time_ && showFPS_) {
				Debug.Write("FPS: " + nFrames_);
				nFrames_ = 0;
				time_++;
			}
		}

		OnEndRun();

		if (UseSettingsFile) {
			// The windowed location is kept so the next start opens the window where it was left.
			if (!settings_.DirectX.Fullscreen) {
				settings_.Game.WindowLocation = window_.Location;
			}
			settings_.Save(SettingsPath);
		}
	}

	public void Exit()
	{
		exitPending_ = true;
	}

	int time_ = 1;

	int nFrames_ = 0;

	bool showFPS_ = false;

	bool exitPending_ = false;

	bool isDeviceBroken_ = false;

	private void Render()
	{
		device_.Clear(ClearFlags.Target, Color.Black, 1f, 0);
		device_.BeginScene();
		// Sprites are batched between Begin and End inside the scene; Bar flushes the batch itself
		// before drawing raw primitives.
		sprite_.Begin(SpriteFlags.AlphaBlend);

		OnRender();

		sprite_.End();
		Debug.Flush();
		device_.EndScene();
		// Exceptions from Present are ignored; CanRender catches device loss at the next loop
		// check.
		try {
			device_.Present();
		} catch(Exception) {}
	}

	private bool CanRender()
	{
		bool firstLoss = false;

		// Once marked broken, the device is never tried again and the loop ends.
		if (isDeviceBroken_) {
			return false;
		}

		ResultCode rc;
		while (true) {
			int result;
			// Polls until the device is usable or cannot be recovered. A lost device stops the
			// clock once, then waits 10 ms per try while pumping messages. A device ready for
			// reset is reset with its current parameters and checked again. Any other code shows a
			// message and marks the device broken. When use resumes after a loss, the clock
			// restarts unless paused by key.
			if (device_.CheckCooperativeLevel(out result)) {
				if (firstLoss && !pausedByKey_) {
					timer_.Start();
				}
				return true;
			}

			rc = (ResultCode)result;
			switch (rc) {
			case ResultCode.DeviceLost:
				if (!firstLoss) {
					timer_.Stop();
					firstLoss = true;
				}
				Thread.Sleep(10);
				Application.DoEvents();
				continue;
			case ResultCode.DeviceNotReset:
				try {
					device_.Reset(new PresentParameters[] {
						device_.PresentationParameters
					});
				}
				catch(Exception) {
					MessageBox.Show(
						"デバイスロスト状態から復帰できませんでした",
						"リセット失敗",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					isDeviceBroken_ = true;
					return false;
				}
				continue;
			}
			break;
		}

		MessageBox.Show(
			"デバイスロスト状態から復帰できませんでした",
			rc.ToString(),
			MessageBoxButtons.OK,
			MessageBoxIcon.Error);
		isDeviceBroken_ = true;

		return false;
	}

	private void ToggleFullscreen()
	{
		// The windowed location is saved before leaving windowed mode so it can be restored later.
		// The clock is stopped across the device reset, and stays stopped if paused by key.
		bool wasFullscreen = settings_.DirectX.Fullscreen;
		if (!wasFullscreen) {
			settings_.Game.WindowLocation = window_.Location;
		}

		timer_.Stop();
		settings_.DirectX.Fullscreen = !settings_.DirectX.Fullscreen;

		// Present parameters are rebuilt after flipping the flag, so the reset uses the new mode.
		device_.Reset(new PresentParameters[] { settings_.DirectX.GetPresentParams() });

		if (wasFullscreen) {
			// Leaving fullscreen restores the bordered frame and the saved location; entering
			// fullscreen removes the border.
			window_.FormBorderStyle = FormBorderStyle.FixedSingle;
			window_.Location = settings_.Game.WindowLocation;
		}
		else {
			window_.FormBorderStyle = FormBorderStyle.None;
		}
		if (!pausedByKey_) {
			timer_.Start();
		}
	}

	public void Dispose()
	{
		// The device and window are disposed only if they were created and are not already
		// disposed.
		if (device_ != null && !device_.Disposed) {
			device_.Dispose();
		}
		if (window_ != null && !window_.IsDisposed) {
			window_.Dispose();
		}
	}

}

} // namespace QNA
