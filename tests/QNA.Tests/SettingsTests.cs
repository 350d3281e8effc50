using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QNA.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsLoadBack()
        {
            var settings = new Settings();
            settings.StartDialog.Genre = QuizGenre.スポ;
            settings.StartDialog.Format = QuizFormat.多答;
            settings.StartDialog.Algorithm = LimitAlgorithm.LowRate;
            settings.StartDialog.QuizCount = 42;
            settings.Keyboard.Circle = Keys.O;
            settings.Game.WindowLocation = new System.Drawing.Point(12, 34);
            string path = Path.GetTempFileName();
            settings.Save(path);

            var loaded = Settings.Load(path);
            Assert.Equal(QuizGenre.スポ, loaded.StartDialog.Genre);
            Assert.Equal(QuizFormat.多答, loaded.StartDialog.Format);
            Assert.Equal(LimitAlgorithm.LowRate, loaded.StartDialog.Algorithm);
            Assert.Equal(42, loaded.StartDialog.QuizCount);
            Assert.Equal(Keys.O, loaded.Keyboard.Circle);
            Assert.Equal(Keys.F11, loaded.Keyboard.ToggleFullscreen);
            Assert.Equal(new System.Drawing.Point(12, 34), loaded.Game.WindowLocation);
            Assert.Null(loaded.Components.Bar);
        }

        [Fact]
        public void UnreadableOrMissingSettingsGiveNull()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not xml");
            Assert.Null(Settings.Load(path));
            Assert.Null(Settings.Load(path + ".missing"));
        }

        [Fact]
        public void BarColoursLoadFromTheFile()
        {
            var settings = new Settings();
            settings.Components.Bar = new Settings.ComponentSettings.BarSettings();
            settings.Components.Bar.LowerWarn.Color2 = System.Drawing.Color.Orange;
            string path = Path.GetTempFileName();
            settings.Save(path);
            Assert.Equal(System.Drawing.Color.Orange.ToArgb(), Settings.Load(path).Components.Bar.LowerWarn.Color2.ToArgb());
        }

        [Fact]
        public void GameTimeStandsStillWhileStoppedAndScalesWithSpeedRate()
        {
            var timer = new GameTimer();
            timer.SpeedRate = 3;
            timer.Start();
            Thread.Sleep(50);
            timer.Update();
            Assert.Equal(timer.Current.RealElapsed * 3, timer.Current.Elapsed, 3);
            Assert.True(timer.Current.Elapsed > 0.1f);

            float total = timer.Current.Total;
            timer.Stop();
            Thread.Sleep(50);
            timer.Update();
            Assert.Equal(0, timer.Current.Elapsed);
            Assert.Equal(total, timer.Current.Total);
            Assert.True(timer.Current.RealElapsed > 0.04f);

            // A stop with no Update before the next Start is not counted either.
            timer.Stop();
            Thread.Sleep(100);
            timer.Start();
            timer.Update();
            Assert.True(timer.Current.Elapsed < 0.1f);
        }
    }
}
