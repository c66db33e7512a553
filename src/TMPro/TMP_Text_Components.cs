namespace TMPro
{
    ///<summary>
    /// Structure defining a Page
    /// </summary>
    public struct TMP_PageInfo
    {
        /// <summary>
        /// A default page has both indices at 0 and zero metrics.
        /// </summary>
        public int firstCharacterIndex;
        public int lastCharacterIndex;

        public float ascender;
        public float baseLine;
        public float descender;
    }

    ///<summary>
    /// Structure defining a Sprite
    /// </summary>
    public struct TMP_SpriteInfo
    {
        /// <summary>
        /// Struct fields default to 0, so an unset entry points at index 0.
        /// </summary>
        public int spriteIndex;
        public int characterIndex;

        public int vertexIndex;
    }

    /// <summary>
    /// Character is 0, so an unset element type is Character.
    /// </summary>
    public enum TMP_TextElementType { Character, Sprite }
}
