/*
 * Serializable pair of font assets, one regular typeface and one italic typeface.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public struct TMP_FontWeights
    {
        public TMP_FontAsset regularTypeface;
        public TMP_FontAsset italicTypeface;
    }
}
