namespace TMPro
{
    /// <summary>
    /// Options controlling how the TextMeshPro object will be mapping the texture onto the text.
    /// </summary>
    public enum TextureMappingOptions { Character = 0, Line = 1, Paragraph = 2, MatchAspect = 3 }
    /// <summary>
    /// Explicit values; Depth is 2.
    /// </summary>
    public enum VertexSortingOrder { Normal = 0, Reverse = 1, Depth = 2 }
    /// <summary>
    /// Render is 0xFF, every bit set; DontRender is 0 and the default.
    /// </summary>
    public enum TextRenderFlags { DontRender = 0x0, Render = 0xFF }
}
