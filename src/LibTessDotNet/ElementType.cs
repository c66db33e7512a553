/*
 * Three element kinds valued 0 to 2: Polygons, ConnectedPolygons or BoundaryContours.
 */
namespace LibTessDotNet
{
    public enum ElementType
    {
        Polygons,
        ConnectedPolygons,
        BoundaryContours
    }
}
