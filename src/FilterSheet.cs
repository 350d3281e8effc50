/*
 * Builds a working copy of another sheet's quizzes that can be narrowed by genre and format,
 * shuffled, sorted and cut to a size. Each filter records the value it fixed so that Genre and
 * Format report it. Only Save is passed to the source sheet, so the copy's order and selection are
 * not what gets saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace QNA
{
    /// <summary>
    /// ジャンルや形式で絞り込められたクイズシート。
    /// 並び替えも出来る。
    /// </summary>
    public class FilterSheet : IQuizSheet
    {
        IQuizSheet baseSheet_;
        List<Quiz> list_;
        QuizGenre genre_ = QuizGenre.ノンジャンル;
        QuizFormat format_ = QuizFormat.ランダム;

        /// <summary>
        /// コンストラクタ。baseSheetからクイズを集める。
        /// </summary>
        public FilterSheet(IQuizSheet baseSheet)
        {
            baseSheet_ = baseSheet;
            // Copies the references into a new list, so filtering and sorting leave the source
            // sheet's order unchanged.
            list_ = new List<Quiz>(baseSheet.Count);
            foreach (Quiz q in baseSheet)
                list_.Add(q);
        }

        /// <summary>
        /// ジャンルが固定されているならそのジャンルを、それ以外にはノンジャンル。
        /// </summary>
        public QuizGenre Genre { get { return genre_; } }

        /// <summary>
        /// 形式が固定されているならその形式を、それ以外にはランダム。
        /// </summary>
        public QuizFormat Format { get { return format_; } }

        public IEnumerator<Quiz> GetEnumerator() { return list_.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list_.GetEnumerator(); }

        /// <summary>
        /// ベースのSheetを保存する(Listは保存できないことに注意)
        /// </summary>
        public bool Save() { return baseSheet_.Save(); }

        public int Count { get { return list_.Count; } }

        public Quiz this[int index] { get { return list_[index]; } }

        /// <summary>
        /// クイズ集の順序をシャッフルする。
        /// </summary>
        public void Shuffle() { QuizUtility.Shuffle(list_); }

        /// <summary>
        /// ジャンルが一致するクイズのみを残す
        /// </summary>
        public void FilterGenre(QuizGenre genre)
        {
            // The no-genre value means no filter, so the list and Genre stay as they are.
            if (genre == QuizGenre.ノンジャンル)
                return;
            genre_ = genre;
            // This is only a capacity hint, and integer division comes first. For example, 23
            // quizzes give 23 / 5 = 4, times 1.3 = 5.2, so 5.
            int capa = (int)( list_.Count / 5 * 1.3 );
            List<Quiz> newList = new List<Quiz>(capa);
            foreach (Quiz q in list_)
                if (q.Genre == genre)
                    newList.Add(q);
            list_ = newList;
        }

        /// <summary>
        /// 形式が一致するクイズのみを残す。
        /// </summary>
        public void FilterFormat(QuizFormat format)
        {
            // Random format means no filter. Calling both filters keeps only quizzes matching
            // both.
            if (format == QuizFormat.ランダム)
                return;
            format_ = format;
            int capa = (int)( list_.Count / 11 * 1.3);
            List<Quiz> newList = new List<Quiz>(capa);
            foreach (Quiz q in list_)
                if (q.Format == format)
                    newList.Add(q);
            list_ = newList;
        }

        /// <summary>
        /// FewCorrect puts the fewest successes first, ManyWrong the most failures first, and
        /// LowRate the lowest Rate first.
        /// </summary>
        private static int FewCorrect(Quiz q, Quiz r) { return q.SuccCount - r.SuccCount; }
        private static int ManyWrong(Quiz q, Quiz r) { return r.FailCount - q.FailCount; }
        private static int LowRate(Quiz q, Quiz r) { return q.Rate - r.Rate; }

        /// <summary>
        ///  指定された方法で並べ替え、先頭からlimit個だけを残す。
        /// </summary>
        /// <param name="limit">残す問題数</param>
        /// <param name="algorithm">並べ替えの方法</param>
        public void Limit(int limit, LimitAlgorithm algorithm)
        {
            // When the list is already within the limit, the method returns without sorting and
            // leaves the order unchanged.
            if (list_.Count <= limit)
                return;

            switch (algorithm)
            {
                case LimitAlgorithm.Random:
                    Shuffle();
                    break;
                case LimitAlgorithm.FewCorrect:
                    list_.Sort(FewCorrect);
                    break;
                case LimitAlgorithm.ManyWrong:
                    list_.Sort(ManyWrong);
                    break;
                case LimitAlgorithm.LowRate:
                    list_.Sort(LowRate);
                    break;
                default:
                    // An algorithm not listed throws before anything is reordered or removed.
                    throw new Exception();
            }
            // Keeps the first limit items. For example, 30 quizzes with limit 10 remove 20 items
            // starting at index 10.
            list_.RemoveRange(limit, list_.Count - limit);
        }
    }
}
