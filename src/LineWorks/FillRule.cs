namespace LineWorks {
  /// <summary>
  /// Order matches LibTessDotNet.WindingRule, so an integer cast maps each rule.
  /// </summary>
  public enum FillRule {
    /**
     * Selects the even-odd fill rule.
     */
    EvenOdd,

    /**
     * Selects the non-zero fill rule.
     */
    NonZero,

    /**
     * Selects the positive fill rule.
     */
    Positive,

    /**
     * Selects the negative fill rule.
     */
    Negative,

    /**
     * Selects the "abs(n) >= 2" fill rule.
     */
    AbsGeqTwo
  }
}
