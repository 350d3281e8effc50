/*
 * Totals a quiz session: success and failure counts, points, the failed quizzes and the success
 * percentage.
 */
using System.Collections.Generic;

namespace QNA
{
    // 出題結果(連続回答のまとめ)
    public class SessionResult
    {
        public int SuccCount;
        public int FailCount;
        public float Rate
        {
            get
            {
                int total = SuccCount + FailCount;
                if (total == 0) return 0;
                // For 3 successes and 1 failure this gives 100 / 4 * 3 = 75. With no answers the
                // early return gives 0.
                return 100.0f / (float)total * SuccCount;
            }
        }
        public float Point;
        public List<Quiz> Failures = new List<Quiz>();
    }
}
