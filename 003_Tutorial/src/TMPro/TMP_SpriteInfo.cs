namespace TMPro
{
    /// <summary>
    /// Structure which holds information about a sprite such as its index, which character it is linked to in the text string, etc.
    /// </summary>
    public struct TMP_SpriteInfo
    {
        /// <summary>
        /// Index of the sprite contained in the sprite asset.
        /// </summary>
        public int spriteIndex;

        /// <summary>
        /// The index of the character in the text string that is linked / tied to the sprite.
        /// </summary>
        public int characterIndex;

        /// <summary>
        /// The index of the first vertex in the mesh used for this text object.
        /// </summary>
        public int vertexIndex;
    }
}
