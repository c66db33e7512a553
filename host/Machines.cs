using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>"07 - Village": three houses in a village zone (14..46), each with its bubble and a
        /// door where Artie may redraw it once the chapter is drawn.</summary>
        static void BuildVillage(Transform chapter, ChapterController cc)
        {
            var houses = new[] { 20, 30, 40 }.Select((x, i) =>
                Drawable(chapter, cc, "House" + (i + 1) + " shapes", 701 + i, x, 3, ShapeManager.ShapeTypes.RECTANGLE)).ToArray();
            // No redraw on the zone's own click: a house is redrawn at its door.
            var zone = cc.zoomZone = SharedZone(chapter, "Village Zone", 30, 16, 14, null,
                houses.Select(h => ObjectBubble(chapter, h, h.transform.localPosition.x, 6)).ToArray());
            zone.isVillageZone = true;
            // Doors well inside the zone's inner band: Artie leaves a door before he leaves the zone.
            foreach (var house in houses)
            {
                var door = Obj("Door", house.transform);
                Box(door, 2, 4, true);
                Add<HouseArtieCollisionRedrawHelper>(door, h => { h.shapeAttached = house; h.zoomZone = zone; });
            }
        }

        /// <summary>"03 - Farm": the coach and the barn share the chapter's zone, left of the paywall; Artie's
        /// redraw bubble redraws the barn.</summary>
        static void BuildFarm(Transform chapter, ChapterController cc)
        {
            var barn = Drawable(chapter, cc, "Barn shapes", 301, 20, 3, ShapeManager.ShapeTypes.RECTANGLE);
            var coach = Coach(chapter, cc, 11);
            cc.zoomZone = SharedZone(chapter, "Farm Zone", 15.5f, 9, 7, barn, ObjectBubble(chapter, coach, 11, 6), ObjectBubble(chapter, barn, 20, 6));
        }

        /// <summary>"08 - Hill": the bubble machine, the windmill and the bus in the hill zone
        /// (11..39); once all are drawn the chapter's start-up flies the kite, lifts the fog, shows the
        /// rainbow and links the lookout zone (47..53).</summary>
        static void BuildHill(Transform chapter, ChapterController cc)
        {
            var machine = BubbleMachine(chapter, cc, 15);
            var windmill = Windmill(chapter, cc, 22);
            var bus = Bus(chapter, cc, 29);
            cc.zoomZone = SharedZone(chapter, "Hill Zone", 25, 14, 12, windmill,
                new[] { machine, windmill, bus }.Select(s => ObjectBubble(chapter, s, s.transform.position.x - chapter.position.x, 6)).ToArray());

            var lookout = Zone(chapter, windmill, 50, 3, 2, "Lookout Zone");
            lookout.isDrawingZone = false;
            lookout.isLinkedToBubble = false;
            var kite = Obj("Kite", chapter, 45, 12);
            Sprite(kite, "kite");
            var fog = Obj("HillFog", chapter, 25, 10);
            Sprite(fog, "fog");
            var rainbow = Obj("Rainbow", chapter, 25, 15);
            Sprite(rainbow, "rainbow");
            rainbow.SetActive(false);
            cc.sceneStartupHelper = Add<SceneStartupHelper>(Obj("HillStartup", chapter), h =>
            {
                h.startUpAnimations = new List<StartUpAnimation> { new StartUpAnimation { animator = Anim(kite), animationToPlay = "kite_fly" } };
                h.gameobjectsToDisable = new List<GameObject> { fog };
                h.gameobjectsToEnable = new List<GameObject> { rainbow };
                h.zz = lookout;
            });
        }

        /// <summary>"Bubble machine shapes": once drawn, its own animator blows a burst of soap bubbles each second.</summary>
        static ShapesObjectData BubbleMachine(Transform chapter, ChapterController cc, float x)
        {
            var sod = Drawable(chapter, cc, "Bubble machine shapes", 801, x, 3, ShapeManager.ShapeTypes.RECTANGLE);
            var bubble = Prefab("SoapBubble");
            var bc = Add<BubbleController>(bubble, b => b.tintSprite = new[] { Sprite(Obj("Tint", bubble.transform), "soap bubble") });
            Anim(bubble, new RuntimeAnimatorController { defaultState = "bubble_appear" }.Once("bubble_appear", "Pop"));
            Add<AudioEffectsHelper>(bubble);
            Box(bubble, 1, 1);
            TapTo(bubble, bc.OnTouchStart);
            Animator.RegisterEvent(bubble.name + "(Clone)", "bubble_appear", 0f, "PlayBubbleAppear");
            Animator.RegisterEvent(bubble.name + "(Clone)", "Pop", 0f, "PlayBubbleDisappear");

            var g = Obj("BubbleMachine", chapter, x, 2.5f);
            Anim(g, new RuntimeAnimatorController { defaultState = "bubbles_blow" }).enabled = false;
            Add<BubbleMachineController>(g, m =>
            {
                m.bubblePrefab = bubble;
                m.possibleColors = new[] { Color.cyan, new Color(1, 0.5f, 0.8f), Color.yellow };
                m.spawnTransform = Obj("Nozzle", g.transform, 0, 2).transform;
                m.shapesObjectData = sod;
            });
            Animator.RegisterEvent(g.name, "bubbles_blow", 0.5f, "SpawnBubbles");
            return sod;
        }

        /// <summary>"Windmill" (ShapesObjectData keys on the name): its blades spin once drawn, and the
        /// cloud beside it blows happily once.</summary>
        static ShapesObjectData Windmill(Transform chapter, ChapterController cc, float x)
        {
            var sod = Drawable(chapter, cc, "Windmill", 802, x, 3, ShapeManager.ShapeTypes.RECTANGLE);
            var blades = Obj("Blades", sod.transform, 0, 1.5f);
            Sprite(blades, "windmill blades");
            Anim(blades);
            sod.extraShapes = new[] { blades };
            sod.GetComponent<EnvironmentItemController>().isWindmill = true;
            var cloud = Obj("WindCloud", chapter, x - 3, 9);
            Sprite(cloud, "wind cloud");
            var animator = Anim(cloud, new RuntimeAnimatorController().Once("blow_happy"));
            Add<AudioEffectsHelper>(cloud);
            Add<WindmillCloud>(cloud, w => { w.attachedShape = sod; w.animator = animator; });
            Animator.RegisterEvent(cloud.name, "blow_happy", 0.1f, "PlayWindmillTada");
            return sod;
        }

        /// <summary>"Bus shapes", inside the bus: once drawn, BusAI plays "LoadAndMove", on which the three
        /// townspeople walk up one after another and get on.</summary>
        static ShapesObjectData Bus(Transform chapter, ChapterController cc, float x)
        {
            var bus = Obj("Bus", chapter, x, 0);
            var animator = Anim(bus, new RuntimeAnimatorController().Once("LoadAndMove"));
            Add<BusAI>(bus, b => b.animator = animator);
            var people = Enumerable.Range(1, 3).Select(i =>
            {
                var p = Obj("Townsperson" + i, bus.transform, -1 - i, 1.5f);
                Sprite(p, "townsperson");
                return Anim(p);
            }).ToArray();
            Add<CutSceneBusHelper>(bus, h => { h.city1 = people[0]; h.city2 = people[1]; h.city3 = people[2]; });
            // One after another: each walks up, goes behind the drawing (into the bus) and stands.
            for (int i = 0; i < 3; i++)
            {
                Animator.RegisterEvent(bus.name, "LoadAndMove", 0.05f + 0.3f * i, "PlayCity" + (i + 1) + "Walk");
                Animator.RegisterEvent(bus.name, "LoadAndMove", 0.25f + 0.3f * i, "SetCity" + (i + 1) + "ToBack");
                Animator.RegisterEvent(bus.name, "LoadAndMove", 0.3f + 0.3f * i, "PlayCity" + (i + 1) + "Idle");
            }
            var sod = Drawable(bus.transform, cc, "Bus shapes", 803, 0, 3, ShapeManager.ShapeTypes.RECTANGLE);
            sod.animatorBus = animator;
            var eic = sod.GetComponent<EnvironmentItemController>();
            eic.AIDriven = true;
            eic.AIController = bus.GetComponent<BusAI>();
            return sod;
        }

        /// <summary>"Coach shapes", inside the coach: once drawn, BusController drives it right, speeding up
        /// (a drawable holds one AI, so the bus's BusController is this second vehicle's).</summary>
        static ShapesObjectData Coach(Transform chapter, ChapterController cc, float x)
        {
            var coach = Obj("Coach", chapter, x, 0);
            var sod = Drawable(coach.transform, cc, "Coach shapes", 302, 0, 3, ShapeManager.ShapeTypes.RECTANGLE);
            var eic = sod.GetComponent<EnvironmentItemController>();
            eic.AIDriven = true;
            eic.AIController = Add<BusController>(coach);
            return sod;
        }

        /// <summary>Chapter 1's floor hint, on the way from Artie's start to the stone.</summary>
        static void FloorHint(Transform chapter, float x)
        {
            var g = Obj("TutorialFloorHint", chapter, x, 0.05f);
            Sprite(g, "floor hint");
            Add<TutorialDestinationMarker>(g, t => t.distanceToDisappear = 2);
        }
    }
}
