using UnityEngine;

namespace TMPro
{
    /// <summary>Structure to hold the index and value of TMP tags.</summary>

    public struct TagAttribute
    {
        /// <summary>
        /// startIndex and length locate the tag; hashCode holds its value as a hash.
        /// </summary>
        public int startIndex;
        public int length;
        public int hashCode;
    }
}
