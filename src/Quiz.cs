/*
 * Base quiz record stored as one comma-separated line of seven fields: genre, format, success
 * count, failure count, question, answer and extra. FromString parses such a line, picks the
 * subclass for the format, fills the private fields directly, validates through the virtual
 * IsValid and then calls Refresh; ToString writes the fields back in the same order. Subclasses
 * override IsCorrectAnswer, FormattedAnswer, IsValid and Refresh to change how answers are checked
 * and shown.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace QNA
{
    public class Quiz
    {
        public const char Comma = ',';
        public const char Slash = '/';
        public const char Equal = '=';

        private QuizGenre genre_;
        private QuizFormat format_;
        private int nSucc_;
        private int nFail_;
        private string question_;
        private string answer_;
        private string extra_;
        /// <summary>
        /// Length of the longest line written so far, shared by all instances and used as the
        /// StringBuilder capacity in ToString.
        /// </summary>
        private static int maxStrLen;

        public QuizGenre Genre
        {
            get { return genre_; }
        }

        public QuizFormat Format
        {
            get { return format_; }
        }

        public int SuccCount
        {
            get { return nSucc_; }
            set { nSucc_ = value; }
        }

        public int FailCount
        {
            get { return nFail_; }
            set { nFail_ = value; }
        }

        /// <summary>
        /// Integer percentage truncated toward zero: 2 successes and 1 failure give 200 / 3 = 66;
        /// no attempts give 0.
        /// </summary>
        public int Rate
        {
            get
            { 
                int nAll = nSucc_ + nFail_;
                if (nAll == 0)
                    return 0;
                return 100 * nSucc_ / nAll;
            }
        }

        /// <summary>
        /// Same ratio without truncation: 2 successes and 1 failure give about 66.67.
        /// </summary>
        public float RateF
        {
            get
            {
                int nAll = nSucc_ + nFail_;
                if (nAll == 0)
                    return 0.0f;
                return (100.0f * nSucc_) / nAll;
            }
        }

        public bool IsNew
        {
            get { return nSucc_ + nFail_ == 0; }
        }

        public string Question
        {
            get { return question_; }
        }

        public string Answer
        {
            get { return answer_; }
        }

        public string Extra
        {
            get { return extra_; }
        }



        /// <summary>
        /// The text fields must not contain commas, since FromString splits on every comma.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(maxStrLen);
            sb.Append(genre_).Append(Quiz.Comma);
            sb.Append(format_).Append(Quiz.Comma);
            sb.Append(nSucc_).Append(Quiz.Comma);
            sb.Append(nFail_).Append(Quiz.Comma);
            sb.Append(question_).Append(Quiz.Comma);
            sb.Append(answer_).Append(Quiz.Comma);
            sb.Append(extra_);
            maxStrLen = Math.Max(maxStrLen, sb.Length);
            return sb.ToString();
        }

        /// <summary>
        /// Returns null instead of throwing for any unusable line: fewer than seven fields, the
        /// ノンジャンル genre, the ランダム format, non-integer counts, an unlisted format or failed
        /// validation. Fields after the seventh are ignored.
        /// </summary>
        internal static Quiz FromString(string csv)
        {
            if (csv == null)
                return null;
            string[] elms = csv.Split(Comma);
            if (elms.Length < 7)
                return null;

            QuizGenre genre = QuizUtility.StringToGenre(elms[0]);
            QuizFormat format = QuizUtility.StringToFormat(elms[1]);
            int nSucc, nFail;
            if (genre == QuizGenre.ノンジャンル ||
                format == QuizFormat.ランダム ||
                !(Int32.TryParse(elms[2], out nSucc) && Int32.TryParse(elms[3], out nFail)))
            {
                return null;
            }

            string question = elms[4];
            string answer = elms[5];
            string extra = elms[6];

            Quiz q;
            // Several formats share a class: 四択 and 連想 use Q四択Quiz, タイ, キュ and エフ use QTypingQuiz,
            // and 並替 uses the base Quiz with plain string comparison.
            switch (format)
            {
                case QuizFormat.二択:
                    q = new QAltQuiz(); break;
                case QuizFormat.四択:
                case QuizFormat.連想:
                    q = new Q四択Quiz(); break;
                case QuizFormat.並替:
                    q = new Quiz(); break;
                case QuizFormat.四字:
                    q = new QChars4Quiz(); break;
                case QuizFormat.タイ:
                    q = new QTypingQuiz(); break;
                case QuizFormat.キュ:
                    q = new QTypingQuiz(); break;
                case QuizFormat.エフ:
                    q = new QTypingQuiz(); break;
                case QuizFormat.線結:
                    q = new Q線結Quiz(); break;
                case QuizFormat.多答:
                    q = new Q多答Quiz(); break;
                case QuizFormat.順番:
                    q = new Q順番Quiz(); break;
                default:
                    return null;
            }

            q.genre_ = genre;
            q.format_ = format;
            q.nSucc_ = nSucc;
            q.nFail_ = nFail;
            q.question_ = question;
            q.answer_ = answer;
            q.extra_ = extra;

            // IsValid is virtual, so the subclass's rules apply; some subclasses call Refresh
            // inside it, and Refresh then runs once more below.
            if (!q.IsValid())
                return null;

            q.Refresh();

            return q;
        }


        #region Methods
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Base rules: a real genre and format, non-negative counts and a non-empty question and
        /// answer; an empty extra is allowed here.
        /// </summary>
        protected virtual bool IsValid()
        {
            return
                genre_ != QuizGenre.ノンジャンル &&
                format_ != QuizFormat.ランダム &&
                nSucc_ >= 0 &&
                nFail_ >= 0 &&
                !string.IsNullOrEmpty(question_) &&
                !string.IsNullOrEmpty(answer_) &&
                !string.IsNullOrEmpty(question_);
        }



        /// <summary>
        /// True only when answer is a string with exactly the characters of Answer, compared
        /// case-sensitively.
        /// </summary>
        public virtual bool IsCorrectAnswer(object answer)
        {
            return answer_.Equals(answer);
        }



        public virtual string FormattedAnswer
        {
            get { return answer_; }
        }

        /// <summary>
        /// Splits the question at its turning point; the outputs stay null when nothing matches,
        /// and mid stays null for 二択.
        /// </summary>
        public bool TryParseBranch(out string lhs, out string mid, out string rhs)
        {
            lhs = null;
            mid = null;
            rhs = null;

            if (format_ == QuizFormat.二択)
            {
                // lhs is the text up to and including a は, rhs the rest, which must end with である
                // at the end of the question; the greedy first group picks the last such は.
                Match m = reAltBranch.Match(question_);
                if (m.Success)
                {
                    lhs = m.Groups[1].Value;
                    rhs = m.Groups[2].Value;
                    return true;
                }
            }
            else
            {
                // lhs ends with one of the listed markers, mid is the text ending with ですが and rhs
                // is what follows; group 2 only holds the marker. The greedy first group picks the
                // last marker that still has ですが after it.
                Match m = reBranch.Match(question_);
                if (m.Success)
                {
                    lhs = m.Groups[1].Value;
                    mid = m.Groups[3].Value;
                    rhs = m.Groups[4].Value;
                    return true;
                }
            }

            return false;
        }
        static Regex reBranch = new Regex(@"(.*(は|ば|いうと|言うと|書くと|入れると))(.*ですが)(.*)", RegexOptions.Compiled);
        static Regex reAltBranch = new Regex(@"(.*は)(.*である)$", RegexOptions.Compiled);
        #endregion
    }

    public class QAltQuiz : Quiz
    {
        /// <summary>
        /// The stored Answer may be ○, 1 or full-width １ for one side and ×, 2 or full-width ２ for
        /// the other, but the player's answer must be the symbol itself; any other stored Answer
        /// makes every answer wrong.
        /// </summary>
        public override bool IsCorrectAnswer(object answer)
        {
            string a = answer as string;
            if (string.IsNullOrEmpty(a))
                return false;
            switch (Answer)
            {
                case "○":
                case "1":
                case "１":
                    return a == "○";
                case "×":
                case "2":
                case "２":
                    return a == "×";
                default:
                    return false;
            }
        }
    }

    public class QChars4Quiz : Quiz
    {
        protected override bool IsValid()
        {
            if (!base.IsValid())
                return false;
            // Length counts UTF-16 code units, so the answer must be exactly four of them.
            return Answer.Length == 4;
        }
    }


    public class QTypingQuiz : Quiz
    {
        /// <summary>
        /// Answer is passed through QuizUtility.FullAlnumToHalf and compared, ignoring case, with
        /// the player's text, which is not converted. For エフ and キュ only that answer counts; other
        /// formats also accept each slash-separated Extra entry converted the same way.
        /// </summary>
        public override bool IsCorrectAnswer(object answer)
        {
            string a = answer as string;
            if (string.IsNullOrEmpty(a))
                return false;

            string strict = QuizUtility.FullAlnumToHalf(Answer);
            if (a.Equals(strict, StringComparison.OrdinalIgnoreCase))
                return true;
            if (Format == QuizFormat.エフ || Format == QuizFormat.キュ)
                return false;
            if (!string.IsNullOrEmpty(Extra))
                foreach (string lenient in Extra.Split(Quiz.Slash))
                {
                    strict = QuizUtility.FullAlnumToHalf(lenient);
                    if (a.Equals(strict, StringComparison.OrdinalIgnoreCase))
                        return true;
                }

            return false;
        }

        protected override bool IsValid()
        {
            return base.IsValid();
        }
    }
}
