/*
 * Quiz variants whose answers are picked from generated option lists. Each Refresh rebuilds
 * choices_ (options in display order) and answers_ from the Answer and Extra strings, shuffles
 * them and calls RefreshFormattedAnswer, which writes the expected answer into formatted_ as
 * letters from A upward, one per line. Q四択Quiz, Q順番Quiz and Q多答Quiz share that state through
 * QChoiceQuiz, while Q線結Quiz derives from Quiz directly and keeps separate left and right lists
 * built from pairs. Refresh must run before FormattedAnswer or IsCorrectAnswer give meaningful
 * results.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace QNA
{
    public abstract class QChoiceQuiz : Quiz
    {
        protected string formatted_;

        public List<string> Choices
        {
            get { return choices_; }
        }
        public List<string> Answers
        {
            get { return answers_; }
        }

        /// <summary>
        /// Walks choices in display order and appends the letter of each one that is also an
        /// answer. Example: choices [x, y, z, w] with answers [w, y] give "B" newline "D"; the
        /// order follows choices_, not answers_.
        /// </summary>
        protected virtual void RefreshFormattedAnswer()
        {
            bool first = true;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < choices_.Count; ++ i)
            {
                if (answers_.Contains(choices_[i]))
                {
                    if (first)
                        first = false;
                    else
                        sb.Append(Environment.NewLine);
                    // 0x41 is 'A', so index 0 maps to A, index 1 to B and so on.
                    sb.Append((char)(0x41 + i));
                }
            }
            formatted_ = sb.ToString();
        }

        public override string FormattedAnswer
        {
            get { return formatted_; }
        }

        public override bool IsCorrectAnswer(object answer)
        {
            return answers_.Equals(answer);
        }

        protected List<string> choices_ = new List<string>(4);
        protected List<string> answers_ = new List<string>(4);
    }


    public class Q四択Quiz : QChoiceQuiz
    {
        /// <summary>
        /// Uses the correct Answer plus at most three randomly picked Extra entries, then shuffles
        /// all of them so the answer's position varies. Example: Extra "p/q/r/s" keeps three of the
        /// four.
        /// </summary>
        public override void Refresh()
        {
            choices_.Clear();
            answers_.Clear();

            choices_.Add(Answer);
            answers_.Add(Answer);
            string[] extras = Extra.Split(Slash);
            QuizUtility.Shuffle(extras);
            for (int i = 0; i < Math.Min(3, extras.Length); ++ i)
                choices_.Add(extras[i]);
            QuizUtility.Shuffle(choices_);

            RefreshFormattedAnswer();
        }

        protected override bool IsValid()
        {
            if (!base.IsValid())
                return false;
            // Requires at least one slash, so Extra splits into two or more entries.
            return Extra.Contains(Slash.ToString());
        }

        /// <summary>
        /// Compares the chosen option text, not a letter; a non-string answer becomes null and
        /// matches nothing.
        /// </summary>
        public override bool IsCorrectAnswer(object answer)
        {
            return answers_.Contains(answer as string);
        }

        /// <summary>
        /// Shows the answer text itself, so the letter string in formatted_ is not exposed here.
        /// </summary>
        public override string FormattedAnswer
        {
            get { return Answer; }
        }
    }

    public class Q順番Quiz : QChoiceQuiz
    {
        /// <summary>
        /// Answer lists the items in their correct order, separated by slashes.
        /// </summary>
        public override void Refresh()
        {
            choices_.Clear();
            answers_.Clear();

            answers_.AddRange(Answer.Split(Slash));
            // Removing random items keeps the survivors in their original relative order, so a
            // five-item Answer becomes a four-item sequence that is still correctly ordered.
            while (answers_.Count > 4)
                answers_.RemoveAt(rng_.Next(answers_.Count));

            // Choices are the same items shuffled; the player must restore the order held in
            // answers_.
            choices_.AddRange(answers_);
            QuizUtility.Shuffle(choices_);

            RefreshFormattedAnswer();
        }

        /// <summary>
        /// Unlike the base version, walks answers_ in correct order and writes each item's position
        /// in choices_. Example: answers [p, q, r] with choices [r, p, q] give "B", "C", "A" on
        /// separate lines. IndexOf takes the first match, so duplicate item strings share one
        /// letter.
        /// </summary>
        protected override void RefreshFormattedAnswer()
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (string s in answers_)
            {
                if (first)
                    first = false;
                else
                    sb.Append(Environment.NewLine);
                int index = choices_.IndexOf(s);
                sb.Append((char)(0x41 + index));
            }
            formatted_ = sb.ToString();
        }

        /// <summary>
        /// The player types the letters as one string; line breaks are stripped from the expected
        /// text and case is ignored, so "bca" matches the example above. A non-string answer makes
        /// the cast throw.
        /// </summary>
        public override bool IsCorrectAnswer(object answer)
        {
            string a = (string)answer;
            string f = this.FormattedAnswer.Replace("\r", "").Replace("\n", "");
            return f.Equals(a, StringComparison.OrdinalIgnoreCase);
        }

        protected override bool IsValid()
        {
            if (!base.IsValid())
                return false;
            // Needs at least three slash-separated items.
            return Answer.Split(Quiz.Slash).Length >= 3;
        }

        static Random rng_ = new Random();
    }

    public class Q多答Quiz : QChoiceQuiz
    {
        /// <summary>
        /// Set by Refresh when Answer and Extra cannot yield four choices.
        /// </summary>
        private bool invalid_;

        public override void Refresh()
        {
            choices_.Clear();
            answers_.Clear();
            invalid_ = false;

            if (Answer == "")
            {
                invalid_ = true;
                return;
            }
            string[] answers = Answer.Split(Quiz.Slash);
            // Splitting an empty string would give one empty entry, so an empty Extra is mapped to
            // no extras at all.
            string[] extras = Extra == "" ? new string[0] : Extra.Split(Quiz.Slash);
            int nAll = answers.Length + extras.Length;

            // Exactly four choices are shown, so fewer items in total cannot fill them.
            if (nAll < 4)
            {
                invalid_ = true;
                return;
            }
            else if (nAll == 4)
            {
                // With exactly four items every one is shown and every Answer item counts as
                // correct.
                answers_.AddRange(answers);
                choices_.AddRange(answers);
                choices_.AddRange(extras);
            }
            else
            {
                // More than four items: one answer is taken first so at least one correct choice
                // always appears, then the rest are drawn from a shuffled pool of all remaining
                // items. Example: answers a/b and extras x/y/z; if a is taken first, three of b,
                // x, y, z are drawn and b is correct only when it is drawn.
                List<string> unusedAnswers = new List<string>();
                List<string> candidates = new List<string>();
                unusedAnswers.AddRange(answers);
                candidates.AddRange(answers);
                candidates.AddRange(extras);
                QuizUtility.Shuffle(unusedAnswers);
                QuizUtility.Shuffle(candidates);
                string first = unusedAnswers[unusedAnswers.Count - 1];
                unusedAnswers.RemoveAt(unusedAnswers.Count - 1);
                // Remove drops only the first occurrence of that string from the pool.
                candidates.Remove(first);
                answers_.Add(first);
                choices_.Add(first);

                while (choices_.Count < 4)
                {
                    string choice = candidates[candidates.Count - 1];
                    candidates.RemoveAt(candidates.Count - 1);
                    choices_.Add(choice);
                    // A drawn item counts as correct exactly when it is still in unusedAnswers, so
                    // drawn extras stay wrong choices.
                    if (unusedAnswers.Remove(choice))
                        answers_.Add(choice);
                }
            }

            // The order of answers_ has no effect on the check, since IsCorrectAnswer compares
            // sorted copies.
            QuizUtility.Shuffle(answers_);
            QuizUtility.Shuffle(choices_);
            RefreshFormattedAnswer();
        }

        protected override bool IsValid()
        {
            if (!base.IsValid())
                return false;
            // Validation runs a full Refresh, whose outcome depends only on the item counts;
            // FromString then calls Refresh again and draws a new set.
            Refresh();
            return !invalid_;
        }

        /// <summary>
        /// Expects the selected option texts as a List&lt;string&gt;. Order is ignored by comparing
        /// sorted copies, yet each text must appear as often as expected, and the caller's list
        /// stays unsorted.
        /// </summary>
        public override bool IsCorrectAnswer(object answer)
        {
            List<string> ans = (List<string>)answer;
            List<string> expected = answers_;

            if (ans.Count != expected.Count)
                return false;

            List<string> a = new List<string>();
            a.AddRange(ans); a.Sort();
            ans = a;
            a = new List<string>();
            a.AddRange(expected); a.Sort();
            expected = a;

            for (int i = 0; i < ans.Count; ++i)
                if (ans[i] != expected[i])
                    return false;

            return true;
        }

        static Random s_Random = new Random();
    }

    public class Q線結Quiz : Quiz
    {
        /// <summary>
        /// One link between a left text and a right text; the string constructor splits
        /// "left=right" and throws ArgumentException unless there is exactly one '='.
        /// </summary>
        public class Pair
        {
            public string Lhs;
            public string Rhs;

            public Pair(string pair)
            {
                string[] elms = pair.Split(Quiz.Equal);
                if (elms.Length != 2)
                    throw new ArgumentException();
                Lhs = elms[0];
                Rhs = elms[1];
            }

            public Pair(string lhs, string rhs)
            {
                Lhs = lhs;
                Rhs = rhs;
            }

            public override bool Equals(object obj)
            {
                Pair p = obj as Pair;
                return p != null && this == p;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// True only after a Refresh that parsed every item.
        /// </summary>
        private bool isValid_;

        
        #region Properties
        public List<string> LhsChoices
        {
            get { return lhsChoices_; }
        }

        public List<string> RhsChoices
        {
            get { return rhsChoices_; }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Answer is a slash-separated list of left=right items. At least three are required, and
        /// any item without exactly one '=' leaves isValid_ false with answer_ partly filled and
        /// both choice lists empty.
        /// </summary>
        public override void Refresh()
        {
            lhsChoices_.Clear();
            rhsChoices_.Clear();
            answer_.Clear();
            isValid_ = false;

            string[] elms = Answer.Split(Quiz.Slash);
            if (elms.Length < 3)
                return;

            foreach (string item in elms)
            {
                string[] pair = item.Split(Quiz.Equal);
                if (pair.Length != 2)
                    return;

                answer_.Add(new Pair(pair[0], pair[1]));
            }

            // Shuffled before trimming, so a random subset of at most four pairs is kept.
            QuizUtility.Shuffle(answer_);
            if (answer_.Count > 4)
                answer_.RemoveRange(4, answer_.Count - 4);
            
            for (int i = 0; i < answer_.Count; ++ i)
            {
                lhsChoices_.Add(answer_[i].Lhs);
                rhsChoices_.Add(answer_[i].Rhs);
            }

            // Both sides are shuffled independently, so a left item's row says nothing about its
            // partner's position.
            QuizUtility.Shuffle(lhsChoices_);
            QuizUtility.Shuffle(rhsChoices_);
            isValid_ = true;
        }

        /// <summary>
        /// For each left item in display order, gives the letter of its partner's position in
        /// rhsChoices_. Example: lhs [L2, L1], rhs [R1, R2] with pairs L1=R1 and L2=R2 give "B"
        /// newline "A". Throws if a left item or its partner cannot be found.
        /// </summary>
        public override string FormattedAnswer
        {
            get
            {
                bool first = true;
                StringBuilder sb = new StringBuilder(10);

                foreach (string lhs in lhsChoices_)
                {
                    Pair p = answer_.Find((Pair q) => { return q.Lhs == lhs; });
                    if (p == null)
                        throw new Exception();
                    int index = rhsChoices_.IndexOf(p.Rhs);
                    if (index < 0)
                        throw new Exception();
                    if (first)
                        first = false;
                    else
                        sb.Append(Environment.NewLine);
                    sb.Append((char)(0x41 + index));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Expects the player's links as a List&lt;Pair&gt; of the same length as the expected
        /// pairs. A null or wrongly typed answer throws ArgumentException, and a length mismatch or
        /// a missing left text throws InvalidOperationException instead of returning false. Each
        /// expected pair's right side must equal that of the player's pair with the same left text.
        /// </summary>
        public override bool IsCorrectAnswer(object answer)
        {
            List<Pair> a = answer as List<Pair>;

            if (a == null)
                throw new ArgumentException();

            if (a.Count != answer_.Count)
                throw new InvalidOperationException();

            for (int i = 0; i < a.Count; ++i)
            {
                string lhs = answer_[i].Lhs;
                string rhs = answer_[i].Rhs;

                Pair p = a.Find((Pair q) => { return q.Lhs == lhs; });
                if (p == null)
                    throw new InvalidOperationException();
                
                if (p.Rhs != rhs)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Validity here comes only from parsing Answer in Refresh.
        /// </summary>
        protected override bool IsValid()
        {
            Refresh();
            return isValid_;
        }

        private List<string> lhsChoices_ = new List<string>(4);
        private List<string> rhsChoices_ = new List<string>(4);
        private List<Pair> answer_ = new List<Pair>(4);
        #endregion
    }
}
