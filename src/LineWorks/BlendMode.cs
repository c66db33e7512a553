/*
 * Five blend modes, with Opaque first as the zero default value.
 */
namespace LineWorks {
  public enum BlendMode {
    Opaque, AlphaTest, AlphaBlend, UI, AdditiveSoft
  }
}
