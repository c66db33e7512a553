/*
 * Three lowercase alignments, left, center and right, with left as zero.
 */
namespace LineWorks {
  public enum Justification {
    left, center, right
  }
}
