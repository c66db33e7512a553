/*
 * Groups analytics parameter keys as string constants; because they are const, they are read
 * through the type and never through an instance.
 */
namespace UnityAnalytics
{
    public struct Params
    {
        public const string DrawObjectName = "Object Name";
        /// <summary>
        /// The key text differs from the constant name, so search by the string when matching
        /// recorded data.
        /// </summary>
        public const string Accuracy = "Accuracy draw";
        public const string CountSwipesColor = "Count Swipes Color";
        public const string CountSwipesPattern = "Count Swipes Pattern";
        public const string CountCircleRandomize = "Count Circle Randomize";
        public const string ColorPalette = "Raw Data. Color Palette";
        public const string ShapeName = "Shape Name";
        public const string DaysFromFirstStart = "Days From First Start";
        public const string HoursFromFirstStart = "Hours From First Start";
        public const string MinsFromFirstStart = "Minutes From First Start";
        public const string MapName = "Map Name";
        public const string ChaptersFinished = "Chapters finished";
        public const string DrawNPCName = "Draw NPC Name";
        /// <summary>
        /// The name points to an NPC's drawn object, but the recorded key reads Is Object Drawn.
        /// </summary>
        public const string AlreadyDrawnObjectNPC = "Is Object Drawn";
        public const string RawData = "Raw data";
    }
}
