namespace TMPro
{
    /// <summary>
    /// Text Overflow Mode.
    /// </summary>
    public enum TextOverflowModes
    {
        /// <summary>
        /// Explicit values 0 to 5 keep each mode's number fixed.
        /// </summary>
        Overflow = 0,
        Ellipsis = 1,
        Masking = 2,
        Truncate = 3,
        ScrollRect = 4,
        Page = 5
    }
}
