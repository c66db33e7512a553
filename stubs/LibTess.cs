// Stand-in for the LibTessDotNet tessellator: only the vertex type the game's own LibTessDotNet
// files (src/LibTessDotNet) name. Nothing is tessellated.
namespace LibTessDotNet
{
    public struct Vec3
    {
        public float X, Y, Z;
        public override string ToString() => string.Format("{0}, {1}, {2}", X, Y, Z);
    }
}
