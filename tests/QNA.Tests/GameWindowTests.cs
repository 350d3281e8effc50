/*
 * Checks the window's key handling on a game that TestGame starts before each test. The fullscreen
 * key toggles the setting and the border style both ways, the pause key freezes and then resumes
 * the timer, and the boss key flags the instance to exit.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static QNA.Tests.TestGame;

namespace QNA.Tests
{
    public class GameWindowTests
    {
        public GameWindowTests()
        {
            Start();
        }

        [Fact]
        public void WindowKeysToggleFullscreenAndPauseAndExit()
        {
            Raise("OnKeyDown", new KeyEventArgs(Game.Settings.Keyboard.ToggleFullscreen));
            Assert.True(Game.Settings.DirectX.Fullscreen);
            Assert.Equal(FormBorderStyle.None, Game.Window.FormBorderStyle);
            Raise("OnKeyDown", new KeyEventArgs(Game.Settings.Keyboard.ToggleFullscreen));
            Assert.False(Game.Settings.DirectX.Fullscreen);
            Assert.Equal(FormBorderStyle.FixedSingle, Game.Window.FormBorderStyle);

            Raise("OnKeyDown", new KeyEventArgs(Game.Settings.Keyboard.TogglePause));
            // The sleep lets real time pass, so an Elapsed of zero after Update shows the pause
            // and not a gap too short to measure.
            Thread.Sleep(20);
            Game.Timer.Update();
            Assert.Equal(0, Game.Timer.Current.Elapsed);
            Raise("OnKeyDown", new KeyEventArgs(Game.Settings.Keyboard.TogglePause));
            Thread.Sleep(20);
            Game.Timer.Update();
            Assert.True(Game.Timer.Current.Elapsed > 0);

            Raise("OnKeyDown", new KeyEventArgs(Game.Settings.Keyboard.BossKey));
            Assert.True(Field<bool>(Game.Instance, "exitPending_"));
        }
    }
}
