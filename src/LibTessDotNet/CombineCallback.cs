/*
 * Delegate taking a position with matching data and weight arrays, returning any object.
 */
namespace LibTessDotNet
{
    public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);
}
