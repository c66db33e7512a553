using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"06 - Rain".</summary>
        static void BuildRain(Transform chapter, ChapterController cc)
        {
        }
    }
}
