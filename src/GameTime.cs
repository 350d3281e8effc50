/*
 * Holds one frame's time values in seconds, for both game time and real time, set once in the
 * constructor and exposed read-only.
 */
namespace QNA
{
    /// <summary>
    /// ゲームの時間を表現する不変クラス。
    /// </summary>
    public class GameTime
    {
        /// <summary>
        /// Arguments go in the order game elapsed, game total, real elapsed, real total. Swapping
        /// them is not caught, since all four are floats.
        /// </summary>
        public GameTime(float elapsed, float total, float realElapsed, float realTotal)
        {
            elapsed_ = elapsed;
            total_ = total;
            realElapsed_ = realElapsed;
            realTotal_ = realTotal;
        }

        /// <summary>
        /// 前回の時刻からの経過時間（秒）。
        /// </summary>
        public float Elapsed { get { return elapsed_; } }

        /// <summary>
        /// ゲーム開始時点からの経過時間（秒）。
        /// </summary>
        public float Total { get { return total_; } }

        // 実際の時刻を表現するプロパティ

        /// <summary>
        /// 実際の前回の時刻からの経過時間（秒）。
        /// </summary>
        public float RealElapsed { get { return realElapsed_; } }

        /// <summary>
        /// ゲーム開始時点からの経過時間（秒）。
        /// </summary>
        public float RealTotal { get { return realTotal_; } }

        // 内部的なステート

        private float elapsed_;
        private float total_;
        private float realElapsed_;
        private float realTotal_;
    }
}
