/*
 * Fill kinds: Solid, LinearGradient or RadialGradient, with Solid as the zero default.
 */
namespace LineWorks {
  public enum PaintMode {
    Solid, LinearGradient, RadialGradient
  }
}
