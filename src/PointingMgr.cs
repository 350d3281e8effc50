/*
 * Computes the share of points a correct answer earns from how long it took. An answer within a
 * fixed safe time of 3 seconds earns full marks; after that the share falls linearly to 2/3 at
 * Countdown.MaxTime.
 */
namespace QNA
{
    // 得点決定のためのクラス
    static class PointingMgr
    {
        // 安全な解答時間の長さを計算する( 秒 )
        internal static float CalcSafeTime(Quiz quiz)
        {
            return 3;
        }

        // 解答制限時間と正解後の残り時間から得点割合を計算する( 0.6667 ～ 1.0 )
        internal static float CalcPointRate(Quiz quiz, float timeleft)
        {
            float elapsed = Countdown.MaxTime - timeleft;
            float safeTime = CalcSafeTime(quiz);        // 安全な解答時間
            const float min = 2.0f / 3.0f;              // 得点割合の最小値
            const float max = 1.0f;                     // 得点割合の最大値
            const float rateRange = 1.0f / 3.0f;        // 得点割合の幅 (max - min)

            if (elapsed <= safeTime)   // 安全時間内に正解なら満点
                return max;

            if (elapsed <= 0.0f)       // 時間一杯に正解なら最小値
                return min;
            {
                float pointSpan = Countdown.MaxTime - safeTime;  // Divisor

                // Example: halfway between the safe time and MaxTime, dx / pointSpan is 0.5,
                // giving 2/3 + 1/6 = 0.8333.
                float dx = pointSpan - (elapsed - safeTime);
                float p = dx / pointSpan * rateRange;
                return p + min;
            }
        }
    }
}
