using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The carried objects' templates in the Main Scene, for CrossSceneObjectManager.</summary>
        static void BuildCrossScenePrefabs(MainRefs m)
        {
        }
    }
}
