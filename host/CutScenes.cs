using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"02 - Meadow": the tree in the chapter's zone.</summary>
        static void BuildMeadow(Transform chapter, ChapterController cc)
        {
            cc.zoomZone = Zone(chapter, Drawable(chapter, cc, "Tree shapes", 201, 20, 3, ShapeManager.ShapeTypes.RECTANGLE), 20);
        }

        /// <summary>"03 - Farm": the barn in the chapter's zone, before the paywall.</summary>
        static void BuildFarm(Transform chapter, ChapterController cc)
        {
            cc.zoomZone = Zone(chapter, Drawable(chapter, cc, "Barn shapes", 301, 20, 3, ShapeManager.ShapeTypes.RECTANGLE), 20);
        }
    }
}
