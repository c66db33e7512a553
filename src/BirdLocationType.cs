/// Set value
/// Used to change the position and orientation of bird for a variety of situations
public enum BirdLocationType {
  /// <summary>
  /// Standing is 0, so an unset location reads as Standing.
  /// </summary>
  Standing,
  Sitting
}
