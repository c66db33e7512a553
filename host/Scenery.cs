using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The scenery of a placeholder chapter that reacts to Artie and to taps.</summary>
        static void BuildScenery(int index, Transform chapter, ChapterController cc)
        {
        }
    }
}
