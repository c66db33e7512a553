/*
 * Records a tag's name hash and its value's type, start, decimal index, length and hash.
 */
using UnityEngine;

namespace TMPro
{
    public struct XML_TagAttribute
    {
        public int nameHashCode;
        public TagType valueType;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }
}
