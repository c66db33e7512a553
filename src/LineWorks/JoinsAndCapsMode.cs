namespace LineWorks {
  /// <summary>
  /// Vertex is 0, so joins and caps default to vertex processing.
  /// </summary>
  public enum JoinsAndCapsMode {
    /**
     * Joins and caps are processed as vertices.
     */
    Vertex,

    /**
     * Joins and caps are processed by dedicated shaders.
     */
    Shader
  }
}
