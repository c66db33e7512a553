/*
 * TagType uses 0, 1, 2 and 4, while TagUnits picks pixels, font units or percentage.
 */
using UnityEngine;

namespace TMPro
{
    public enum TagType
    {
        None = 0,
        NumericalValue = 1,
        StringValue = 2,
        ColorValue = 4
    }

    public enum TagUnits
    {
        Pixels = 0,
        FontUnits = 1,
        Percentage = 2
    }
}
