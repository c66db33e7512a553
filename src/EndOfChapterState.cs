/// Set value
/// Type: Value
/// Determines used object for end of as independent value instead of a special case object
public enum EndOfChapterState {
  /// <summary>
  /// NotActive is 2, so the default 0 is StartedLeft, not NotActive.
  /// </summary>
  StartedLeft, StartedRight, NotActive
}
