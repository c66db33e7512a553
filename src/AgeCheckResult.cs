/// Result set | AgeCheckModel
public enum AgeCheckResult {
  /// <summary>
  /// Pass is value 0, so an unset result reads as Pass.
  /// </summary>
  Pass,
  FailLength,
  Fail
}
