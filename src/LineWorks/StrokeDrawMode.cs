/*
 * Stroke drawing in 2D or 3D, with Draw2D as the zero default.
 */
namespace LineWorks {
  public enum StrokeDrawMode {
    Draw2D, Draw3D
  }
}
