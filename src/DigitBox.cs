/*
 * Draws one digit texture over the component's absolute bounds, tinted by its blender. The texture
 * is picked by adding Value to Offset, so the digit textures are read as consecutive IDs starting
 * at Offset. Nothing is drawn while Value lies outside 0 through 10, Offset is unset, or the
 * blender's current alpha is zero.
 */
namespace QNA
{
    public class DigitBox : Component
    {
        /// <summary>
        /// A value for which nothing is drawn.
        /// </summary>
        public const int InactiveValue = -1;
        private int value_;
        private Blender blender_ = new Blender();
        /// <summary>
        /// _NumID marks Offset as unset; OnRender draws nothing until a real base ID is assigned.
        /// </summary>
        private TextureID offset_ = TextureID._NumID;

        public DigitBox()
        {
            Blenders.Add(blender_);
        }
        
        public int Value
        {
            get { return value_; }
            set { value_ = value; }
        }
        
        public TextureID Offset
        {
            get { return offset_; }
            set { offset_ = value; }
        }
        internal override void OnRender(Microsoft.DirectX.Direct3D.Device device, Microsoft.DirectX.Direct3D.Sprite sprite)
        {
            
            // Covers InactiveValue too, since -1 is below the range.
            if (!(0 <= value_ && value_ <= 10))
            {
                //adhoc
                return;
            }
            
            if (0f == blender_.Current.Alpha)
            {
                return;
            }
            if (TextureID._NumID == offset_)
            {
                return;
            }
            
            // With Value 3 this picks the texture three IDs past Offset.
            TextureID id = offset_ + value_;
            TextureNode node = Game.Textures[id];
            node.Draw(sprite, AbsoluteBounds, blender_.Current.ToArgb());
            
            base.OnRender(device, sprite);
        }
    }
}
