using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"09 - City".</summary>
        static void BuildCity(Transform chapter, ChapterController cc)
        {
        }
    }
}
