using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The tap reactions of drawn objects (EnvironmentItemController), weighted.</summary>
        static readonly (string state, int weight)[] ItemTaps = { ("tap_wiggle", 3), ("tap_jump", 1) };
        /// <summary>The tree's weighted shakes (TreeController).</summary>
        static readonly (string state, int weight)[] TreeTaps = { ("tap_shake", 2), ("tap_shake_big", 1), ("tap_drop_leaves", 1) };

        /// <summary>The scenery of a placeholder chapter that reacts to Artie and to taps.</summary>
        static void BuildScenery(int index, Transform chapter, ChapterController cc)
        {
            // Every chapter: a bird perch near each end and a flower on open ground: just past Artie's start,
            // or at 45 in every other chapter, from chapter 1, whose stone zone begins just past it.
            Perch(chapter, 3, BirdLocationType.Standing);
            Perch(chapter, Width - 3, BirdLocationType.Sitting);
            Flower(chapter, index % 2 == 0 ? 45 : 8);
            foreach (var sod in cc.shapes.ToList()) TapOnDrawn(sod);

            switch (index)
            {
                case 0:
                    // Beside the stone's zone (5..15) and in the chapter's zone (18..41).
                    Npc(chapter, 2.5f, cc.shapes.FirstOrDefault(s => s.shapeID == 102));
                    Tree(chapter, 26);
                    ColorChanger(chapter, 28);
                    break;
                case 3:
                    // The car is drawn here, in the chapter's zone (37..43), and drives between its two parking places.
                    Spawner(chapter, cc, CrossSceneObjectType.Car, 40, cc.zoomZone = SpawnZone(chapter, "Car Zone", 40));
                    Limiter(chapter, cc, CrossSceneObjectType.Car, 30, MoveDirection.Left);
                    Limiter(chapter, cc, CrossSceneObjectType.Car, Width - 8, MoveDirection.Right);
                    break;
                case 4:
                    // The dog is drawn here, in the chapter's zone (7..13); it may follow Artie on into the next chapter, not back.
                    Spawner(chapter, cc, CrossSceneObjectType.Dog, 10, cc.zoomZone = SpawnZone(chapter, "Dog Zone", 10));
                    Limiter(chapter, cc, CrossSceneObjectType.Dog, 2, MoveDirection.Left);
                    break;
                case 5:
                    Spawner(chapter, cc, CrossSceneObjectType.Dog, 10, null);
                    Limiter(chapter, cc, CrossSceneObjectType.Dog, Width - 2, MoveDirection.Right);
                    break;
            }
        }

        /// <summary>The clip events the scenery's jobs go on with (the engine takes them from the clips).</summary>
        static void RegisterSceneryEvents()
        {
            foreach (var (state, _) in ItemTaps.Concat(TreeTaps))
                Animator.RegisterEvent(null, state, 1f, "TapAnimationComplete");
        }

        /// <summary>A tap on a drawable's collider is a tap on its EnvironmentItemController.</summary>
        static void TapOnDrawn(ShapesObjectData sod)
        {
            var eic = sod.GetComponent<EnvironmentItemController>();
            eic.tapAnimations = ItemTaps.Select(t => new TapAnimation
            {
                animationName = t.state, animationWeighting = t.weight, pressAudioClips = new List<AudioClip> { Clip(t.state) }
            }).ToList();
            foreach (var collider in sod.colliders)
                Add<HedgehogTeam.EasyTouch.QuickTap>(collider).onTap.AddPersistentListener(eic.OnTap);
        }

        /// <summary>A tap on the object is its reaction; its registered collider keeps the tap from walking Artie.</summary>
        static void TapTo(GameObject g, UnityEngine.Events.UnityAction onTap)
        {
            Add<HedgehogTeam.EasyTouch.QuickTap>(g).onTap.AddPersistentListener(onTap);
            Add<EnvironmentColliderRegister>(g);
        }

        static void Tree(Transform chapter, float x)
        {
            var tree = Obj("Tree", chapter, x, 5);
            var leaves = Sprite(Obj("Leaves", tree.transform, 0, 1.5f), "tree leaves");
            var shade = Sprite(Obj("LeavesShade", tree.transform, 0, 1), "tree leaves dark");
            Sprite(tree, "tree trunk");
            Anim(tree);
            var light = new List<Color> { new Color(0.3f, 0.7f, 0.2f), new Color(0.9f, 0.8f, 0.2f), new Color(0.9f, 0.4f, 0.1f) };
            var dark = light.Select(c => c * 0.6f).ToList();
            leaves.color = light[0];
            shade.color = dark[0];
            var tc = Add<TreeController>(tree, t =>
            {
                t.tapAnimations = TreeTaps.Select(a => new TapAnimationTree
                {
                    animationName = a.state, animationWeighting = a.weight, pressColoursLight = light, pressColoursDark = dark
                }).ToList();
                t.spriteRenderersLight = new List<SpriteRenderer> { leaves };
                t.spriteRenderersDark = new List<SpriteRenderer> { shade };
            });
            Box(tree, 1.5f, 6);
            TapTo(tree, tc.OnTap);
        }

        static void ColorChanger(Transform chapter, float x)
        {
            var g = Obj("Mushroom", chapter, x, 1);
            var cap = Sprite(Obj("Cap", g.transform, 0, 0.3f), "mushroom cap");
            var icc = Add<ItemColorChanger>(g, c =>
            {
                c.colors = new[] { new Color(0.9f, 0.2f, 0.2f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.2f) };
                c.sprites = new[] { cap };
                c.animator = Anim(g);
            });
            cap.color = icc.colors[0];
            Box(g, 1, 1);
            TapTo(g, icc.OnTap);
        }

        /// <summary>A character who wants an object drawn: happy when tapped once it is, scared by the monster.</summary>
        static void Npc(Transform chapter, float x, ShapesObjectData wanted)
        {
            var g = Obj("Farmer", chapter, x, 2.5f);
            Sprite(g, "farmer");
            Box(g, 1.5f, 3);
            Anim(g);
            var npc = Add<DrawObjectNPC>(g, n => n.shapesObject = wanted);
            if (wanted != null) wanted.npc = npc;
            TapTo(g, npc.OnClick);
        }

        static void Perch(Transform chapter, float x, BirdLocationType type)
        {
            var g = Obj("Perch", chapter, x, 3);
            Sprite(g, "branch");
            Add<BirdAILocation>(g, l => l.locationType = type);
        }

        static void Flower(Transform chapter, float x)
        {
            var g = Obj("Flower", chapter, x, 0.5f);
            Sprite(g, "flower");
            Add<FlowerAI>(g);
        }

        /// <summary>Where a carried object of this type appears when the chapter loads.</summary>
        static void Spawner(Transform chapter, ChapterController cc, CrossSceneObjectType type, float x, ZoomZone zone)
        {
            Add<CrossSceneObjectSpawner>(Obj(type + "Spawner", chapter, x, 0), s =>
            {
                s.objectType = type;
                s.chapterController = cc;
                s.zoomZone = zone;
            });
        }

        /// <summary>A drawing zone whose object the cross-scene manager hands on when it spawns it.</summary>
        static ZoomZone SpawnZone(Transform chapter, string name, float x) => ZoneAt(chapter, name, x, 3, 2);

        /// <summary>A carried object's stop at a chapter's edge: it parks the car and holds the dog.</summary>
        static void Limiter(Transform chapter, ChapterController cc, CrossSceneObjectType type, float x, MoveDirection direction)
        {
            var g = Obj(type + "Limiter" + direction, chapter, x, 2);
            Box(g, 1, 6, true);
            Add<CrossSceneObjectLimiter>(g, l =>
            {
                l.objectType = type;
                l.objectDirection = direction;
                l.attachedChapter = cc;
            });
        }
    }
}
