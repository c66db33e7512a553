/*
 * Three point kinds, Free, Smooth or Symetric, with Free as the zero default.
 */
namespace LineWorks {
  public enum PointType {
    Free, Smooth, Symetric
  }
}
