using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
    public enum MaskingOffsetMode { Percentage, Pixel }


    /// <summary>
    /// Different types of masking.
    /// </summary>
    public enum MaskingTypes
    {
        /// <summary>
        /// Explicit values 0 to 2 keep each mode's number fixed if reordered.
        /// </summary>
        MaskOff = 0,
        MaskHard = 1,
        MaskSoft = 2
    }
}
