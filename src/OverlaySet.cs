namespace QNA
{
    /// <summary>
    /// Runs several overlays side by side: they all begin at once and each one's own Delay staggers
    /// it. Each raises its own End, and the set ends when all have ended.
    /// </summary>
    public class OverlaySet : Overlay
    {
        private Overlay[] overlays_;
        private bool[] ended_;

        /// <summary>
        /// The set's NextSceneID is the last overlay's; the others are given 0, since only the set
        /// reports a scene.
        /// </summary>
        public static OverlaySet Cat(params Overlay[] overlays)
        {
            OverlaySet set = new OverlaySet();
            set.overlays_ = overlays;
            set.ended_ = new bool[overlays.Length];
            for (int i = 0; i < overlays.Length - 1; i++)
                overlays[i].NextSceneID = 0;
            set.NextSceneID = overlays[overlays.Length - 1].NextSceneID;
            return set;
        }

        public override void Begin()
        {
            foreach (Overlay o in overlays_)
                o.Begin();
            base.Begin();
        }

        public override int Update()
        {
            for (int i = 0; i < overlays_.Length; i++)
            {
                if (ended_[i])
                    continue;
                overlays_[i].Update();
                ended_[i] = overlays_[i].IsEnded();
            }
            return base.Update();
        }

        protected internal override bool IsEnded()
        {
            foreach (bool ended in ended_)
            {
                if (!ended)
                    return false;
            }
            return true;
        }

        public override void Render()
        {
            for (int i = 0; i < overlays_.Length; i++)
            {
                if (!ended_[i])
                    overlays_[i].Render();
            }
            base.Render();
        }

        public override void Shutdown()
        {
            foreach (Overlay o in overlays_)
                o.Shutdown();
            base.Shutdown();
        }
    }
}
