/*
 * Runs a single splash effect in a loop, so that one screen can be checked on its own. OnBeginRun
 * builds and starts the effect, and OnUpdate restarts it whenever it asks for a scene change.
 * OnRender draws it while one exists.
 */
namespace QNA
{
    /// <summary>
    /// スクリーンのデバッグ用クラス。
    /// </summary>
    public class ScreenDebugger: Game
    {
        private Screen screen_;

        protected override void OnBeginRun()
        {
            ZSplashEffect fx1 = new ZSplashEffect();
            fx1.Delay = 2.0f;
            fx1.GrowSpan = 0.5f;
            fx1.StaySpan = 1.0f;
            fx1.FadeSpan = 0.5f;
            fx1.NextSceneID = (int)SceneID.Title;
            fx1.FitTimeout();

            OverlaySet set = OverlaySet.Cat(fx1);
            set.Begin();
            screen_ = set;
        }

        protected override void OnUpdate()
        {
            if (screen_ == null)
                return;

            int result = screen_.Update();
            // Any scene ID other than NoChange, here the Title ID, ends the run, and a fresh
            // effect is built.
            if (result != (int)SceneID.NoChange) {
                screen_.Shutdown();
                screen_ = null;
                OnBeginRun();
            }
        }

        protected override void OnRender()
        {
            if (screen_ == null)
                return;
            screen_.Render();
        }
    }
}
