namespace LineWorks {
  /// <summary>
  /// Butt is 0, so strokes default to butt caps.
  /// </summary>
  public enum Linecap {
    /** 
     * Specifies a butt linecap.
     */
    Butt,

    /**
     * Specifies a square linecap.
     */
    Square,

    /**
     * Specifies a round linecap.
     */
    Round,

    /**
     * Specifies a texture linecap.
     */
    Texture
  }
}
