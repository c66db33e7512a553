/*
 * Pairs a Vec3 position with an arbitrary data object; ToString prints both.
 */
using System;

namespace LibTessDotNet
{
    public struct ContourVertex
    {
        public Vec3 Position;
        public Object Data;

        public override string ToString()
        {
            return string.Format("{0}, {1}", Position, Data);
        }
    }
}
