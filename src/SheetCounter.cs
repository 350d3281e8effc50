/*
 * Counts a sheet's quizzes by genre, by format, or by both, with the last slot of each dimension
 * holding totals.
 */
namespace QNA
{
    public static class SheetCounter
    {
        /// <summary>
        /// ジャンルごとの問題数を数えあげる
        /// </summary>
        /// <returns>ジャンルIDをインデックスとするintの配列</returns>
        public static int[] CountGenre(IQuizSheet sheet)
        {
            int[] count = new int[ 6 ];
            foreach(Quiz q in sheet)
                count[(int)q.Genre]++;
            // Slot 5 is overwritten with the sheet's total count.
            count[5] = sheet.Count; // 合計
            return count;
        }

        /// <summary>
        /// 形式ごとの問題数を数えあげる
        /// </summary>
        public static int[] CountFormat(IQuizSheet sheet)
        {
            int[] count = new int[ 12 ];
            foreach (Quiz q in sheet)
                count[(int)q.Format]++;
            count[11] = sheet.Count; // 合計
            return count;
        }

        /// <summary>
        /// ジャンル×形式ごとの問題数を数えあげる
        /// </summary>
        public static int[,] Count(IQuizSheet sheet)
        {
            int[,] count = new int[ 6, 12 ];
            foreach (Quiz q in sheet)
            {
                // Each quiz adds to four cells. For example, genre 2 and format 3 add 1 to [2,3],
                // [5,3], [2,11] and [5,11]. Row 5 therefore holds format totals, column 11 holds
                // genre totals and [5,11] holds the grand total.
                count[(int)(q.Genre ), (int)(q.Format )]++;
                count[5, (int)(q.Format )]++;
                count[(int)(q.Genre ), 11]++;
                count[5, 11]++;
            }
            return count;
        }
    }
}
