namespace LineWorks {
  /// <summary>
  /// userSpaceOnUse is 0, so unset units place the gradient in unit space.
  /// </summary>
  public enum GradientUnits {
    /**
     * Gradient is placed in unit space.
     */
    userSpaceOnUse,

    /**
     * Gradient is placed within the polygon bounding box.
     */
    objectBoundingBox,
  }
}
