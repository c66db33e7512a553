namespace LineWorks {
  /// <summary>
  /// Scaled is 0, so strokes follow the hierarchy scale unless changed.
  /// </summary>
  public enum StrokeScaleMode {
    /**
     * The stroke will be scaled by the hierarchy scale.
     */
    Scaled,

    /**
     * The stroke will NOT be scaled by the hierarchy scale.
     */
    Unscaled,

    /**
     * The stroke will NOT be scaled by the hierarchy scale, 
     * meaning the scale will always be in screen space.
     */
    ScreenSpace
  }
}
