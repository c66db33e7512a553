using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The in-world paywall of a placeholder chapter.</summary>
        static void BuildPaywallScenery(int index, Transform chapter, ChapterController cc)
        {
        }
    }
}
