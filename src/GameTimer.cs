using System.Diagnostics;

namespace QNA
{
    /// <summary>
    /// ゲームの時計。Game time advances only while started, by the real time since the last Update
    /// or Start times SpeedRate; real time runs from the first Start.
    /// </summary>
    public class GameTimer
    {
        private Stopwatch watch_ = new Stopwatch();
        private float speedRate_ = 1;
        private bool running_;
        private float lastReal_;
        private float total_;
        private GameTime current_ = new GameTime(0, 0, 0, 0);

        public GameTime Current
        {
            get { return current_; }
        }

        public float SpeedRate
        {
            get { return speedRate_; }
            set { speedRate_ = value; }
        }

        public void Start()
        {
            watch_.Start();
            lastReal_ = (float)watch_.Elapsed.TotalSeconds;
            running_ = true;
        }

        public void Stop()
        {
            running_ = false;
        }

        public void Update()
        {
            float real = (float)watch_.Elapsed.TotalSeconds;
            float realElapsed = real - lastReal_;
            lastReal_ = real;
            float elapsed = running_ ? realElapsed * speedRate_ : 0;
            total_ += elapsed;
            current_ = new GameTime(elapsed, total_, realElapsed, real);
        }
    }
}
