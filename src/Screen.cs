/*
 * Serves as the base for each screen: it owns a root component tree and an event manager bound to
 * it, plus an optional overlay updated and drawn after it. Update dispatches queued input, clears
 * the queue, then updates the tree. Render draws the tree, then the overlay. After Shutdown both
 * do nothing. Fill blends a colour over the whole 800 by 600 area.
 */
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    /// <summary>
    /// 全ウィンドウのスーパークラス。
    /// </summary>
    public class Screen
    {
        protected internal EventManager eventMgr_;
        protected RootComponent root_;
        protected Overlay overlay_;
        protected bool isShutdown_;

        public Screen()
        {
            root_ = new RootComponent();
            eventMgr_ = new EventManager( root_ );
            // Events are hooked and unpaused at construction, so a screen receives input as soon
            // as it exists.
            eventMgr_.HookEvents();
            eventMgr_.Unpause();
        }

        /// <summary>
        /// 毎ループごとに行う処理
        /// </summary>
        /// <returns>オーバーレイがあればその結果、なければ0</returns>
        public virtual int Update()
        {
            if (isShutdown_)
                return 0;
            // Queued events are dispatched and cleared before the tree updates, so each event is
            // handled once.
            eventMgr_.DoEvents();
            eventMgr_.Clear();
            root_.OnUpdate(Game.Timer.Current);
            // The overlay's result replaces the default 0 returned to the caller.
            if (overlay_ != null)
                return overlay_.Update();
            return 0;
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        public virtual void Render()
        {
            if (isShutdown_)
                return;
            root_.OnRender(Game.Device, Game.Sprite);
            if (overlay_ != null)
                overlay_.Render();
        }

        /// <summary>
        /// コンポーネントを破棄し、イベント処理を止める
        /// </summary>
        public virtual void Shutdown()
        {
            // A second call returns at once without disposing again.
            if (isShutdown_)
                return;
            root_.Dispose();
            eventMgr_.Clear();
            eventMgr_.Pause();
            isShutdown_ = true;
        }

        /// <summary>
        /// 指定された色（正確には色+アルファ値）で画面全体を塗りつぶす。
        /// </summary>
        /// <param name="color">ARGBの値</param>
        public static void Fill(int color)
        {
            // Shifts out the alpha byte. The shift keeps the sign, but only alpha 0 yields 0; for
            // example, alpha 0x80 gives -128 and still draws.
            if ((color >> 24) == 0) // 透明なら何もしない
                return;
            // Four pre-transformed corners cover 800 by 600 pixels, and as a triangle fan they
            // form two triangles.
            CustomVertex.TransformedColored[] v = new CustomVertex.TransformedColored[] {
                new CustomVertex.TransformedColored(0, 0, 0, 1.0F, color),
                new CustomVertex.TransformedColored(
                  800F, 0, 0, 1.0F, color),
                new CustomVertex.TransformedColored(
                  800F,
                  600F, 0, 1.0F, color),
                new CustomVertex.TransformedColored(
                  0, 600F, 0, 1.0F, color)
            }; // 1.0F は rhw
            Sprite sprite = Game.Sprite;
            // Flushes queued sprites first so they are drawn beneath the fill.
            sprite.Flush();
            Device device = Game.Device;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            // With no texture, only the vertex colour and alpha are blended. These render states
            // remain set after the method returns.
            device.SetTexture(0, null);
            device.VertexFormat
                = CustomVertex.TransformedColored.Format;
            device.DrawUserPrimitives(PrimitiveType.TriangleFan, 2, v);
        }
    }
}
