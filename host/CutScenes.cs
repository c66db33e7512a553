/*
 * Builds the Meadow chapter's monster arrival and the Rain chapter's tractor. In the meadow, the
 * tree's zone starts unlinked from Artie's bubble. A trigger plays the one-shot monster_arrival
 * clip, whose timed events hand Artie's control away and back and bring in the house. A startup
 * helper sets up the chapter in its after-arrival state. Tractor builds a drawable with a ride
 * animation, a farmer, sheep and a helper on its crystal, and registers the events that end the
 * drawing and the ride.
 */
using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"02 - Meadow": the monster's arrival, then the tree in the chapter's zone, which the
        /// arrival links to Artie's bubble.</summary>
        static void BuildMeadow(Transform chapter, ChapterController cc)
        {
            // The tree is size 3 at x 20, and its zone uses the default widths, 15 to 25 outside.
            // That zone is also stored as the chapter's zone.
            var zone = cc.zoomZone = Zone(chapter, Drawable(chapter, cc, "Tree shapes", 201, 20, 3, ShapeManager.ShapeTypes.RECTANGLE), 20);
            // The zone starts unlinked; the cut scene helper and the startup helper both hold it.
            zone.isLinkedToBubble = false;

            // The house starts hidden and is enabled at 4 s by EnableMainHouse, or at once by the
            // startup helper.
            var house = Obj("MainHouse", chapter, 35, 3);
            Sprite(house, "main house");
            house.SetActive(false);
            var monster = Obj("Monster", chapter, 26, 4);
            Sprite(monster, "monster");
            Anim(monster, new RuntimeAnimatorController { name = "monster", defaultState = "monster_idle" });
            Add<MonsterStartUp>(monster);

            // The clip the trigger plays; its events are the helpers' (MonsterEventHelper shakes the screen).
            var scene = Obj("MonsterCutscene", chapter, 13, 0);
            // The cut scene's animator holds monster_arrival as a one-shot state.
            var clip = Anim(scene, new RuntimeAnimatorController { name = "monster cutscene" }.Once("monster_arrival"));
            Add<CutSceneAnimationEventHelper>(scene, h =>
            {
                h.transformForButterfly = Obj("ButterflyTarget", scene.transform, 12, 8).transform;
                h.mainHouse = house;
                h.monsterPopup = MonsterPopupManager.Instance;
                h.zz = zone;
            });
            Add<MonsterEventHelper>(scene);
            // The trigger is a 1 by 8 box at x 13, over the cut scene object, and its handler
            // plays monster_arrival.
            var trigger = Obj("MonsterTrigger", chapter, 13, 4);
            Box(trigger, 1, 8, true);
            Add<CutSceneArtieColliderHandler>(trigger, t => { t.animator = clip; t.animationName = "monster_arrival"; });
            // Events run over 6 s. Each switch-off at 0 has its matching switch-on at 5.5 or 6,
            // and the two shakes take 2 and 3 as arguments.
            foreach (var (time, method, arg) in new (float, string, object)[]
            {
                (0, "DisableArtie", null), (0, "DisableArtieNormalAnimation", null), (0, "OpenCutSceneBars", null),
                (0.5f, "PlayCurious", null), (0.5f, "PlayIntroMusic", null), (1, "SetButterflyTransform", null),
                (1.5f, "ScreenShakeLong", 2), (2, "PlayCower", null), (2.5f, "ScreenShake", 3), (3, "PlayPanic", null),
                (3.5f, "DestroyButterfly", null), (4, "EnableMainHouse", null), (4.5f, "PlayDisbelief", null),
                (5, "EnableDrawingMode", null), (5.5f, "StopIntroMusic", null), (5.5f, "CloseCutSceneBars", null),
                (6, "EnableArtieNormalAnimation", null), (6, "EnableArtie", null),
            })
                Animator.RegisterEvent(scene.name, "monster_arrival", time, method, arg);

            // A chapter drawn before: the house stands, the arrival is over and the zone is linked.
            cc.sceneStartupHelper = Add<SceneStartupHelper>(Obj("StartUp", chapter), h =>
            {
                // The startup helper has no start-up animations. It switches the trigger off so
                // the arrival does not start again.
                h.startUpAnimations = new List<StartUpAnimation>();
                h.gameobjectsToEnable = new List<GameObject> { house };
                h.gameobjectsToDisable = new List<GameObject> { trigger };
                h.zz = zone;
            });
        }

        /// <summary>"Tractor shapes" (601), in the Rain's zone: the drawn tractor gives Artie a ride to its
        /// end marker, left of the stop point, and swaps its sheep.</summary>
        static ShapesObjectData Tractor(Transform chapter, ChapterController cc, float x)
        {
            // The tractor is a size 3 rectangle at x, at the default height.
            var tractor = Drawable(chapter, cc, "Tractor shapes", 601, x, 3, ShapeManager.ShapeTypes.RECTANGLE);

            // "tada" ends the drawing; "TractorDrive" is the ride, on the layer ResetForRedraw sets back to idle.
            tractor.hasAnimation = true;
            var animator = tractor.GetComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "tractor" }.State(1, "TractorDrive").Once("tada", "TractorDrive");
            // Relative to the tractor: the farmer is 2 right, the on-board sheep 3 right, and the
            // two loose sheep 3 and 4.5 left.
            var farmer = Obj("TractorFarmer", chapter, x + 2, 2.5f);
            Sprite(farmer, "farmer");
            var sheepOn = Obj("SheepOn", chapter, x + 3, 1.5f);
            Sprite(sheepOn, "sheep on tractor");
            // The on-board sheep start hidden; the helper holds both sets of sheep.
            sheepOn.SetActive(false);
            var sheepOff = Obj("SheepOff", chapter, x - 3, 1.5f);
            Sprite(sheepOff, "sheep");
            var sheepOff2 = Obj("SheepOff2", chapter, x - 4.5f, 1.5f);
            Sprite(sheepOff2, "sheep");
            // The helper sits on the tractor and is also stored on its crystal as csfh.
            tractor.attachedCrystal.csfh = Add<CutSceneFarmHelper>(tractor.gameObject, h =>
            {
                h.animator = animator;
                h.Farmer = farmer;
                // The camera target is a child of the tractor, so it rides 10.5 above it.
                h.cameraTransformToFollow = Obj("TractorCamera", tractor.transform, 0, 10.5f).transform;
                // Artie's end marker is chapter-local at x + 3, level with the on-board sheep.
                h.artieEndMarker = Obj("TractorEnd", chapter, x + 3, 1).transform;
                h.sheepOn = sheepOn;
                h.sheepOff = sheepOff;
                h.sheepOff2 = sheepOff2;
                h.cpc = tractor.attachedCrystal;
            });
            // tada calls CustomiseComplete at 0.1 s and ContinueFromTada at 1 s. The ride calls
            // EndTractorAnim at 3.8 s and EndTractorAnimLast at 4 s.
            Animator.RegisterEvent(tractor.name, "tada", 0.1f, "CustomiseComplete");
            Animator.RegisterEvent(tractor.name, "tada", 1, "ContinueFromTada");
            Animator.RegisterEvent(tractor.name, "TractorDrive", 3.8f, "EndTractorAnim");
            Animator.RegisterEvent(tractor.name, "TractorDrive", 4, "EndTractorAnimLast");
            return tractor;
        }
    }
}
