using System.IO;
using System.Linq;
using Xunit;
using static QNA.Tests.TestGame;

namespace QNA.Tests
{
    public class SessionTests
    {
        public SessionTests()
        {
            Start();
        }

        /// <summary>
        /// Waits for the quiz's console, answers through it and waits for the quiz to be counted.
        /// </summary>
        static void Answer(SessionScreen s, Quiz q, ConsoleBase console, System.Action answer)
        {
            int counted = q.SuccCount + q.FailCount;
            RunUntil(s, () => console.Visible);
            answer();
            RunUntil(s, () => q.SuccCount + q.FailCount == counted + 1);
        }

        static void AssertRight(SessionScreen s, Quiz q)
        {
            Assert.Equal(1, q.SuccCount);
            Assert.True(s.Result.Point > 0);
        }

        static ChoiceButton Button(Component console, string text)
        {
            return Find<ChoiceButton>(console).Single(b => b.Visible && b.Text == text);
        }

        [Fact]
        public void AltQuizIsRightWithCircleAndWrongWithCross()
        {
            var sheet = Sheet("雑学,二択,0,0,富士山は日本一高い山である,1,", "雑学,二択,0,0,琵琶湖は日本一大きい湖である,１,");
            var s = new SessionScreen(sheet);
            var alt = Find<AltConsole>(s).Single();
            Answer(s, sheet[0], alt, () => Click(s, Find<AltButton>(alt).Single(b => b.IsCircle)));
            AssertRight(s, sheet[0]);
            Answer(s, sheet[1], alt, () => Key(s, Game.Settings.Keyboard.Cross));
            Assert.Equal(1, sheet[1].FailCount);
        }

        [Fact]
        public void ChoiceQuizzesAreAnsweredWithChoiceButtons()
        {
            var sheet = Sheet("学問,四択,0,0,水の化学式は？,H2O,CO2/O2/NaCl", "雑学,連想,0,0,りんご　バナナ,果物,野菜/魚/花");
            var s = new SessionScreen(sheet);
            var console = Find<ChoiceConsole>(s).Single();
            Answer(s, sheet[0], console, () => Click(s, Button(console, "H2O")));
            AssertRight(s, sheet[0]);
            Answer(s, sheet[1], console, () => Click(s, Button(console, "果物")));
            Assert.Equal(1, sheet[1].SuccCount);
        }

        [Fact]
        public void OrderQuizIsAnsweredBySwappingLettersThenOK()
        {
            var sheet = Sheet("雑学,並替,0,0,並べ替えて果物に,LEMON,");
            var s = new SessionScreen(sheet);
            var console = Find<OrderConsole>(s).Single();
            Answer(s, sheet[0], console, () =>
            {
                var buttons = Find<OrderConsole.OrderButton>(console).Where(b => b.Visible).ToList();
                for (int i = 0; i < 5; i++)
                {
                    var row = buttons.OrderBy(b => b.X).ToList();
                    string wanted = "LEMON"[i].ToString();
                    if (row[i].Text == wanted)
                        continue;
                    Click(s, row[i]);
                    Click(s, row.Skip(i + 1).First(b => b.Text == wanted));
                    RunUntil(s, () => buttons.All(b => !b.IsLocked));
                }
                Click(s, Find<OKButton>(console).Single());
            });
            AssertRight(s, sheet[0]);
        }

        [Fact]
        public void Chars4QuizIsAnsweredWithFourTiles()
        {
            var sheet = Sheet("学問,四字,0,0,いっせきにちょう,一石二鳥,三四五六");
            var s = new SessionScreen(sheet);
            var console = Find<Chars4Console>(s).Single();
            Answer(s, sheet[0], console, () =>
            {
                foreach (char ch in "一石二鳥")
                    Click(s, Find<Chars4Button>(console).Single(b => b.Visible && b.Text == ch.ToString()));
            });
            AssertRight(s, sheet[0]);
        }

        [Fact]
        public void TypingQuizTurnsTypedRomajiIntoKana()
        {
            var sheet = Sheet("雑学,タイ,0,0,日本の首都は？,とうきょう,とーきょー");
            var s = new SessionScreen(sheet);
            var console = Find<TypingConsole>(s).Single();
            Answer(s, sheet[0], console, () =>
            {
                Type(s, "toukyou");
                Key(s, System.Windows.Forms.Keys.Return);
            });
            AssertRight(s, sheet[0]);
        }

        [Fact]
        public void CubeAndEffectQuizzesAreTyped()
        {
            var sheet = Sheet("スポ,キュ,0,0,手を使えるポジションは？,キーパー,", "芸能,エフ,0,0,昼が一番長い日は？,げし,", "学問,タイ,0,0,英語で林檎は？,APPLE,");
            var s = new SessionScreen(sheet);
            var console = Find<TypingConsole>(s).Single();
            Answer(s, sheet[0], console, () => { Type(s, "ki-pa-"); Key(s, System.Windows.Forms.Keys.Return); });
            AssertRight(s, sheet[0]);
            Answer(s, sheet[1], console, () => { Type(s, "geshi"); Key(s, System.Windows.Forms.Keys.Return); });
            Assert.Equal(1, sheet[1].SuccCount);
            Answer(s, sheet[2], console, () => { Type(s, "apple"); Key(s, System.Windows.Forms.Keys.Return); });
            Assert.Equal(1, sheet[2].SuccCount);
        }

        [Fact]
        public void ConnectQuizIsAnsweredWithPairs()
        {
            var sheet = Sheet("学問,線結,0,0,国と首都,日本=東京/フランス=パリ/イギリス=ロンドン/ドイツ=ベルリン,");
            var s = new SessionScreen(sheet);
            var console = Find<ConnectConsole>(s).Single();
            Answer(s, sheet[0], console, () =>
            {
                // Releasing a linked left button while another left one is held frees its partner.
                Click(s, Button(console, "日本"));
                Click(s, Button(console, "東京"));
                Click(s, Button(console, "フランス"));
                Click(s, Button(console, "日本"));
                Assert.False(Button(console, "東京").IsPressed);
                Click(s, Button(console, "フランス"));
                foreach (string pair in sheet[0].Answer.Split('/'))
                {
                    Click(s, Button(console, pair.Split('=')[0]));
                    Click(s, Button(console, pair.Split('=')[1]));
                }
            });
            AssertRight(s, sheet[0]);
        }

        [Fact]
        public void MultiAnswerQuizSubmitsSelectedChoicesWithOK()
        {
            var sheet = Sheet("スポ,多答,0,0,球技を全て選んでください,サッカー/テニス,水泳/マラソン");
            var s = new SessionScreen(sheet);
            var console = Find<MultiAnswerConsole>(s).Single();
            Answer(s, sheet[0], console, () =>
            {
                Click(s, Button(console, "テニス"));
                Click(s, Button(console, "サッカー"));
                Click(s, Find<OKButton>(console).Single());
            });
            AssertRight(s, sheet[0]);
        }

        [Fact]
        public void SortQuizTakesChoicesInOrderAndShowsThem()
        {
            var sheet = Sheet("アニ,順番,0,0,小さい順に選んでください,1/10/100/1000,");
            var q = (Q順番Quiz)sheet[0];
            var s = new SessionScreen(sheet);
            var console = Find<SortConsole>(s).Single();
            Assert.IsType<BorderedTextureNode>(Game.Textures[TextureID.CharBox]);

            // A press between Reset and SetQuiz submits nothing.
            var idle = new SortConsole();
            bool submitted = false;
            idle.AnswerSubmitted += (o, e) => submitted = true;
            idle.Reset();
            Find<ChoiceButton>(idle)[0].TryPress();
            Assert.False(submitted);
            Answer(s, q, console, () =>
            {
                foreach (string item in q.Answers)
                    Click(s, Button(console, item));
                var shown = Find<SortDisplay>(s).Single().Children.Select(c => c.Text);
                Assert.Equal(q.FormattedAnswer.Replace("\r", "").Replace("\n", ""), string.Concat(shown));
            });
            AssertRight(s, q);
        }

        [Fact]
        public void WrongAnswerIsCountedAndTheAnswerShown()
        {
            var sheet = Sheet("学問,四択,0,0,水の化学式は？,H2O,CO2/O2/NaCl");
            var s = new SessionScreen(sheet);
            var console = Find<ChoiceConsole>(s).Single();
            Answer(s, sheet[0], console, () => Click(s, Button(console, "CO2")));
            Assert.Equal(1, sheet[0].FailCount);
            var answerBody = Find<AnswerDisplay>(s).Single().Children[0];
            RunUntil(s, () => answerBody.Text == "H2O");
        }

        [Fact]
        public void TimeOutCountsAFailure()
        {
            var sheet = Sheet("雑学,二択,0,0,富士山は日本一高い山である,1,");
            var s = new SessionScreen(sheet);
            RunUntil(s, () => sheet[0].FailCount == 1);
            Assert.Equal(new[] { sheet[0] }, s.Result.Failures);
        }

        [Fact]
        public void LastQuizSavesTheSheetAndOKOnTheResultReturnsToSelect()
        {
            var sheet = Sheet("雑学,二択,2,3,富士山は日本一高い山である,1,");
            var s = new SessionScreen(sheet);
            Answer(s, sheet[0], Find<AltConsole>(s).Single(), () => Key(s, Game.Settings.Keyboard.Circle));
            RunUntil(s, () => Field<Overlay>(s, "overlay_") is SessionResultOverlay);
            Assert.Equal("雑学,二択,3,3,富士山は日本一高い山である,1,",
                File.ReadAllLines(SheetPath(sheet), FileSheet.Encoding).Single());
            var result = Field<Overlay>(s, "overlay_");
            Click(result, Find<ChoiceButton>(result).Single(b => b.Visible && b.Text == "OK"));
            RunUntil(s, () => Last == (int)SceneID.Select);
        }

        [Fact]
        public void YesAfterTenMissesRetriesTheMissedQuizzesOnly()
        {
            var lines = Enumerable.Range(0, 11).Select(i => "雑学," + "二択,0,0,問題" + i + "である,1,").ToArray();
            var sheet = Sheet(lines);
            var s = new SessionScreen(sheet);
            var alt = Find<AltConsole>(s).Single();
            for (int i = 0; i < 11; i++)
                Answer(s, sheet[i], alt, () => Key(s, i == 0 ? Game.Settings.Keyboard.Circle : Game.Settings.Keyboard.Cross));
            RunUntil(s, () => Field<Overlay>(s, "overlay_") is SessionResultOverlay);
            var result = Field<Overlay>(s, "overlay_");
            Click(result, Find<ChoiceButton>(result).Single(b => b.Visible && b.Text == "Yes"));
            RunUntil(s, () => Field<IQuizSheet>(s, "sheet_") is ListSheet);
            var retry = Field<IQuizSheet>(s, "sheet_");
            Assert.Equal(sheet.Skip(1), retry);
            RunUntil(s, () => alt.Visible);
            Assert.Equal(0, Last);
        }
    }
}
