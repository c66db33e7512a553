/// Value Type
/// Determines Chapter progression (Jump -> Start of chapter)
public enum SceneChangeType {
  /// <summary>
  /// Forward is 0, so it is the default change type.
  /// </summary>
  Forward, Backward, Jump
}
