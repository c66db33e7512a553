/*
 * Three placement choices: evenly spaced, at fixed lengths, or at every point.
 */
namespace LineWorks {
  public enum PlacementMode {
    SpaceEvenly, AtFixedLengths, AtEveryPoint
  }
}
