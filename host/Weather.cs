using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"06 - Rain": the rain zone (18..46) with its cloud, the tractor (601) at 24 and the umbrella
        /// (602) at 34, each with its bubble, the stop point (601) at 28 before the umbrella, and the startled
        /// sheep at 55, clear of the dog's limiter (58).</summary>
        static void BuildRain(Transform chapter, ChapterController cc)
        {
            var umbrella = Drawable(chapter, cc, "Umbrella shapes", 602, 34, 2, ShapeManager.ShapeTypes.RIGHT_TRIANGLE);
            // Once drawn, the umbrella is held at Artie's hand inside the zone and parked outside it.
            umbrella.upc = Add<UmbrellaPositionController>(umbrella.gameObject, u => { u.attachedShape = umbrella; u.offset = new Vector2(0, 1.5f); });
            var tractor = Tractor(chapter, cc, 24);
            // Artie's redraw bubble redraws the umbrella.
            var zone = cc.zoomZone = SharedZone(chapter, "Rain Zone", 32, 14, 10, umbrella, ObjectBubble(chapter, tractor, 24, 6), ObjectBubble(chapter, umbrella, 34, 6));
            zone.isUmbrellaZone = true;
            var cloud = Obj("RainCloud", chapter, 32, 11);
            Sprite(cloud, "rain cloud");
            Add<RainCloudController>(cloud, r => r.cloudsZZ = zone);
            // The celebration holding the umbrella ends with the pencil put away, as the pull ends with it out.
            Animator.RegisterEvent("ArtieImage", "artie_celebrateHoldRDrawingEnd", 0.95f, "SetPencilInUmbrella");

            umbrella.awh = Add<ArtieWaitHelper>(StopPoint(chapter, "ArtieWaitHelper", 28), w => w.id = 601);

            var sheep = Obj("Sheep", chapter, 57, 1.5f);
            Sprite(sheep, "sheep");
            var sheepAnim = Anim(sheep, new RuntimeAnimatorController { name = "sheep" }.Once("surprised"));
            Add<SheepEventHelper>(sheep, h => h.animator = sheepAnim);
            Add<ArtieWaitHelperSheep>(StopPoint(chapter, "ArtieWaitHelperSheep", 55), w => w.sheepAnim = sheepAnim);
            Animator.RegisterEvent(sheep.name, "surprised", 0.1f, "PlaySound");
            Animator.RegisterEvent(sheep.name, "surprised", 1f, "StartRun");
        }

        /// <summary>A trigger where Artie is stopped once he reaches its x.</summary>
        static GameObject StopPoint(Transform chapter, string name, float x)
        {
            var g = Obj(name, chapter, x, 4);
            Box(g, 1, 8, true);
            return g;
        }
    }
}
