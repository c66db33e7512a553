/*
 * Two collider shapes, Polygon or Edge, with Polygon as the zero default.
 */
namespace LineWorks {
  public enum ColliderType {
    Polygon, Edge
  }
}
