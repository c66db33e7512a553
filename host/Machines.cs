using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"07 - Village".</summary>
        static void BuildVillage(Transform chapter, ChapterController cc)
        {
        }

        /// <summary>"08 - Hill".</summary>
        static void BuildHill(Transform chapter, ChapterController cc)
        {
        }
    }
}
