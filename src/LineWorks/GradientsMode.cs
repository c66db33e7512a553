/*
 * Gradient handling by Vertex or Shader, with the same two options as JoinsAndCapsMode.
 */
namespace LineWorks {
  public enum GradientsMode {
    Vertex, Shader
  }
}
