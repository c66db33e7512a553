/*
 * Lowercase spread options pad, repeat and reflect, with pad as the zero default.
 */
namespace LineWorks {
  public enum SpreadMethod {
    pad, repeat, reflect
  }
}
