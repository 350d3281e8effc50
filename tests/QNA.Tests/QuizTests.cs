/*
 * Tests the game's logic without a window: quiz-line parsing and per-format answer checks, branch
 * splitting, loading, saving and limiting sheets, the point rate, romaji-to-kana conversion, the
 * type-keyed service container and an integer box's digits. Sheet tests write temporary files in
 * FileSheet.Encoding so that Load reads them back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace QNA.Tests
{
    public class QuizTests
    {
        [Fact]
        public void MalformedLinesAreRejected()
        {
            // Good lines have seven comma fields. Each line here breaks one rule: too few fields,
            // an unknown first or second field, a count that is not a number, or answers that do
            // not fit the format.
            Assert.Null(Quiz.FromString("雑学,二択,0,0,問題"));
            Assert.Null(Quiz.FromString("不明,二択,0,0,問題,1,"));
            Assert.Null(Quiz.FromString("雑学,不明,0,0,問題,1,"));
            Assert.Null(Quiz.FromString("雑学,二択,x,0,問題,1,"));
            Assert.Null(Quiz.FromString("雑学,四択,0,0,問題,正解,誤答"));
            Assert.Null(Quiz.FromString("雑学,四字,0,0,問題,三文字,予備"));
            Assert.Null(Quiz.FromString("雑学,線結,0,0,問題,a=b/c=d,"));
            Assert.Null(Quiz.FromString("雑学,多答,0,0,問題,a/b,c"));
            Assert.Null(Quiz.FromString("雑学,順番,0,0,問題,a/b,"));
        }

        [Fact]
        public void AltQuizAcceptsEveryFormOfTrueAndFalse()
        {
            // The digit 2, here full-width, matches ×, 1 does not, and ○ written directly matches
            // ○.
            Assert.True(Quiz.FromString("雑学,二択,0,0,問題,２,").IsCorrectAnswer("×"));
            Assert.False(Quiz.FromString("雑学,二択,0,0,問題,１,").IsCorrectAnswer("×"));
            Assert.True(Quiz.FromString("雑学,二択,0,0,問題,○,").IsCorrectAnswer("○"));
        }

        [Fact]
        public void TypingAlternativesCountOnlyForTypingFormat()
        {
            // For タイ, full-width letters match half-width ones in any case, and each
            // slash-separated entry of the last field is also accepted; for キュ that field counts
            // for nothing.
            Assert.True(Quiz.FromString("雑学,タイ,0,0,問題,ＡＢＣ,xyz/pqr").IsCorrectAnswer("abc"));
            Assert.True(Quiz.FromString("雑学,タイ,0,0,問題,ＡＢＣ,xyz/pqr").IsCorrectAnswer("PQR"));
            Assert.False(Quiz.FromString("雑学,キュ,0,0,問題,ABC,xyz").IsCorrectAnswer("xyz"));
            Assert.False(Quiz.FromString("雑学,エフ,0,0,問題,ABC,xyz").IsCorrectAnswer(""));
        }

        [Fact]
        public void ChoiceAnswersFollowTheirFormatsRules()
        {
            var multi = Quiz.FromString("雑学,多答,0,0,問題,a/b,c/d");
            Assert.True(multi.IsCorrectAnswer(new List<string> { "b", "a" }));
            Assert.False(multi.IsCorrectAnswer(new List<string> { "a" }));

            var sort = (Q順番Quiz)Quiz.FromString("雑学,順番,0,0,問題,x/y/z,");
            // Each answer becomes the letter of its place in Choices, so if Choices came out as z,
            // x, y the string would be bca, and its reverse acb must fail.
            string letters = string.Concat(sort.Answers.Select(a => (char)('a' + sort.Choices.IndexOf(a))));
            Assert.True(sort.IsCorrectAnswer(letters));
            Assert.False(sort.IsCorrectAnswer(new string(letters.Reverse().ToArray())));

            var connect = Quiz.FromString("雑学,線結,0,0,問題,a=1/b=2/c=3,");
            // Pairs may come in any order, swapped partners fail, and a list with fewer pairs than
            // the quiz has throws InvalidOperationException.
            Assert.True(connect.IsCorrectAnswer(new List<Q線結Quiz.Pair> { new Q線結Quiz.Pair("c=3"), new Q線結Quiz.Pair("a=1"), new Q線結Quiz.Pair("b=2") }));
            Assert.False(connect.IsCorrectAnswer(new List<Q線結Quiz.Pair> { new Q線結Quiz.Pair("a=2"), new Q線結Quiz.Pair("b=1"), new Q線結Quiz.Pair("c=3") }));
            Assert.Throws<InvalidOperationException>(() => connect.IsCorrectAnswer(new List<Q線結Quiz.Pair> { new Q線結Quiz.Pair("a=1") }));
        }

        [Fact]
        public void BranchesSplitAroundTheirMarkers()
        {
            string lhs, mid, rhs;
            // In these cases the left part ends at は, the middle part, present only in the second
            // case, ends at が, and a question with no は gives false.
            Assert.True(Quiz.FromString("雑学,二択,0,0,富士山は日本一高い山である,1,").TryParseBranch(out lhs, out mid, out rhs));
            Assert.Equal(new[] { "富士山は", null, "日本一高い山である" }, new[] { lhs, mid, rhs });

            Assert.True(Quiz.FromString("雑学,タイ,0,0,日本の首都はどこですが京都ではありません,とうきょう,").TryParseBranch(out lhs, out mid, out rhs));
            Assert.Equal(new[] { "日本の首都は", "どこですが", "京都ではありません" }, new[] { lhs, mid, rhs });

            Assert.False(Quiz.FromString("雑学,二択,0,0,山が高い,1,").TryParseBranch(out lhs, out mid, out rhs));
        }

        [Fact]
        public void SavedSheetKeepsUnreadLinesAndNewCounts()
        {
            string path = Path.GetTempFileName();
            // The unparsable line survives Save but moves ahead of the quiz, whose fourth field
            // now holds the FailCount of 4; a missing file loads as null.
            File.WriteAllLines(path, new[] { "雑学,二択,0,0,問題,1,", "読めない行" }, FileSheet.Encoding);
            var sheet = FileSheet.Load(path);
            sheet[0].FailCount = 4;
            Assert.True(sheet.Save());
            Assert.Equal(new[] { "読めない行", "雑学,二択,0,4,問題,1," }, File.ReadAllLines(path, FileSheet.Encoding));
            Assert.Null(FileSheet.Load(path + ".missing"));
        }

        [Fact]
        public void LimitOrdersByTheChosenAlgorithm()
        {
            var lines = new[] { "雑学,二択,1,1,a,1,", "雑学,二択,3,0,b,1,", "雑学,二択,0,5,c,1,", "雑学,二択,2,2,d,1," };
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines, FileSheet.Encoding);
            var baseSheet = FileSheet.Load(path);

            var wrong = new FilterSheet(baseSheet);
            // ManyWrong keeps the largest fourth fields, the FailCount: c with 5 and d with 2.
            wrong.Limit(2, LimitAlgorithm.ManyWrong);
            Assert.Equal(new[] { "c", "d" }, wrong.Select(q => q.Question));

            var rate = new FilterSheet(baseSheet);
            // The expected order matches the third count over the sum of both counts: c is 0/5, a
            // 1/2, d 2/4 and b 3/3, with a ahead of d in the tie, as in the file.
            rate.Limit(3, LimitAlgorithm.LowRate);
            Assert.Equal(new[] { "c", "a", "d" }, rate.Select(q => q.Question));

            var all = new FilterSheet(baseSheet);
            // With the limit equal to the sheet's size, the file order stays and is not sorted by
            // the third count.
            all.Limit(4, LimitAlgorithm.FewCorrect);
            Assert.Equal(new[] { "a", "b", "c", "d" }, all.Select(q => q.Question));
        }

        [Fact]
        public void PointRateFallsFromOneToTwoThirdsAfterTheSafeTime()
        {
            var q = Quiz.FromString("雑学,二択,0,0,問題,1,");
            // The three points fit a straight rise from 2/3 at 0 by 1/51 per unit: 8.5 adds 1/6 to
            // give 5/6, and 17.5 would pass 1 but gives exactly 1.
            Assert.Equal(1f, PointingMgr.CalcPointRate(q, 17.5f));
            Assert.Equal(2f / 3, PointingMgr.CalcPointRate(q, 0f), 4);
            Assert.Equal(5f / 6, PointingMgr.CalcPointRate(q, 8.5f), 4);
        }

        [Fact]
        public void ImeConvertsRomajiToKana()
        {
            // A doubled consonant gives a small っ and a hyphen gives ー. With the second argument
            // false the result is katakana, and with the third true a trailing lone n stays n
            // until a second n makes ん.
            Assert.Equal("きって", Ime.Convert("kitte", true, false));
            Assert.Equal("らーめん", Ime.Convert("ra-men", true, false));
            Assert.Equal("キャン", Ime.Convert("KYAN", false, false));
            Assert.Equal("かn", Ime.Convert("kan", true, true));
            Assert.Equal("かん", Ime.Convert("kann", true, true));
        }

        [Fact]
        public void GameServiceContainerHoldsOneServiceAType()
        {
            var services = new GameServiceContainer();
            services.Add("service");
            Assert.Equal("service", services.Get<string>());
            Assert.Throws<ArgumentException>(() => services.Add("again"));
            Assert.Throws<KeyNotFoundException>(() => services.Get<Uri>());
            Assert.True(services.Remove<string>());
            Assert.Throws<KeyNotFoundException>(() => services.Get<string>());
        }

        [Fact]
        public void IntBoxShowsTheValueInDigits()
        {
            var box = new IntBox();
            box.Location = new PointF(100, 50);
            box.Size = new SizeF(80, 20);
            // Digits holding DigitBox.InactiveValue are hidden and skipped; 10000 shows as 9999,
            // and each shown digit must lie inside the box.
            int[][] expected = { new[] { 0 }, new[] { 7 }, new[] { 3, 0, 5 }, new[] { 9, 9, 9, 9 } };
            int[] values = { 0, 7, 305, 10000 };
            for (int i = 0; i < values.Length; i++)
            {
                box.Value = values[i];
                var active = box.Children.Cast<DigitBox>().Where(d => d.Value != DigitBox.InactiveValue).ToList();
                Assert.Equal(expected[i], active.Select(d => d.Value));
                Assert.All(active, d => Assert.True(box.AbsoluteBounds.Contains(d.AbsoluteBounds)));
            }
        }
    }
}
