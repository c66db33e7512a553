namespace LineWorks {
  /// <summary>
  /// Miter is 0 and the default; Break is 4.
  /// </summary>
  public enum Linejoin {
    /**
     * Specifies a miter join.
     */
    Miter,

    /**
     * Specifies a bevel join.
     */
    Bevel,

    /**
     * Specifies a round join.
     */
    Round,

    /**
     * Specifies a texture join.
     */
    Texture,

    /**
     * Lines join, each using their own linecaps
     */
    Break
  }
}
