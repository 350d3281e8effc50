/*
 * A four-choice button that only releases itself once 0.3 seconds have passed since the press.
 * OnPress arms a deadline. OnUpdate releases at the deadline if the left button is up, and
 * otherwise defers the release to the next mouse-up.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Ext = Microsoft.DirectX.Direct3D.TextureLoader;

namespace QNA
{
    /// <summary>
    /// 4択ボタン。
    /// </summary>
    public class Chars4Button: DualImageButton
    {
        public Chars4Button()
        {
            BackImageID = TextureID.Btn4Ch1;
            FontID = FontID.Chars4;
            TextOffsets[(int)VisualState.Pressed] = new Point(3, 3);
            ForeColor = new Blender(Blender.CvBlack);
        }

        /// <summary>
        /// 入力可能になるまでの猶予時間（秒）。
        /// </summary>
        private const float ReleaseDisableTimespan = 0.3f;

        protected override void OnPress(MouseEventArgs mea)
        {
            base.OnPress(mea);
            releaseTime_ = Game.Timer.Current.Total + ReleaseDisableTimespan;
        }

        internal override void OnUpdate(GameTime time)
        {
            base.OnUpdate(time);
            // releaseTime_ at float.MaxValue means no release is pending; Reset restores it.
            if (time.Total > releaseTime_) {
                // 猶予が適切に終わったとき，すでにボタンが押されていなければ，リリースを試みます．
                // 押されていれば，OnMouseUp でリリースを試みます．
                if (Control.MouseButtons != MouseButtons.Left) {
                    TryRelease();
                    releaseTime_ = float.MaxValue;
                } else {
                    // The deadline is left in place, so this flag is set again each frame until
                    // the mouse-up handler releases.
                    upReleaseHooked_ = true;
                }
            }
        }

        internal override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (upReleaseHooked_) {
                upReleaseHooked_ = false;
                TryRelease();
            }
        }

        public override void Reset()
        {
            // Both fields are cleared before base.Reset so no pending release survives a reset.
            upReleaseHooked_ = false;
            releaseTime_ = float.MaxValue;
            base.Reset();
        }

        private bool upReleaseHooked_;
        private float releaseTime_ = float.MaxValue;
    }
}
