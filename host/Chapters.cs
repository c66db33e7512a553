/*
 * Builds each chapter as a root object placed at chapter index times Width along x and carrying a
 * ChapterController. Every child position below is local to that root. BuildChapter creates the
 * controller first so the builders can take it: Drawable appends each object it makes to the
 * controller's shapes list, and a chapter's zone is stored on the controller. Drawable assembles
 * one ShapesObjectData with a single ShapeData, one locator and one drawn line per outline corner,
 * two hidden patterns, a collider and a crystal. Zone, SharedZone and ObjectBubble wire a tap to
 * the object's StartDrawMode.
 */
using System.Collections.Generic;
using System.Linq;
using LineWorks;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A placeholder chapter: ground, limits, the start marker, the edge trigger, and
        /// its drawable objects and scenery.</summary>
        static void BuildChapter(int index)
        {
            // Roots sit end to end, so index 3 starts at 3 × Width.
            float x0 = index * Width;
            var root = Obj("Chapter", null, x0, 0);
            var cc = Add<ChapterController>(root, c =>
            {
                // Ids count from 1, so index 0 is chapter 1. Only that first chapter starts
                // clamped to a zone; every other one starts in standard free movement.
                c.id = index + 1;
                c.chapterWidth = Width;
                c.currentState = index == 0 ? ChapterState.ClampedZoneFreeMovement : ChapterState.StandardFreeMovement;
                // Indices 0 and 1 use the Start tracks and index 2 the Sky tracks. Every later
                // index uses Road music with City ambience.
                c.chapterAudioType = index < 2 ? AudioTrackType.Start : index == 2 ? AudioTrackType.Sky : AudioTrackType.Road;
                c.chapterAudioTypeAmbient = index < 2 ? AudioTrackType.Start : index == 2 ? AudioTrackType.Sky : AudioTrackType.City;
                // The tint moves from white towards cyan by a quarter per index, so index 2 is
                // halfway. From index 4 on it is full cyan, because Color.Lerp clamps t to 1.
                c.backgroundColour = Color.Lerp(Color.white, Color.cyan, index / 4f);
                // The limits span the chapter from local 0 to Width, and Artie's marker stands 5
                // in from the left.
                c.leftLimit = Obj("LeftLimit", root.transform, 0, 1).transform;
                c.rightLimit = Obj("RightLimit", root.transform, Width, 1).transform;
                c.artieMarker = Obj("ArtieMarker", root.transform, 5, 1).transform;
            });
            var ground = Obj("Ground", root.transform, Width / 2, -0.5f, "ground");
            Box(ground, Width, 1);
            // Every chapter but the last gets a trigger 8 high at its right edge; the last chapter
            // has none.
            if (index < Chapters.Length - 1)
            {
                var edge = Obj("EndOfLevelTrigger", root.transform, Width, 3);
                Box(edge, 1, 8, true);
                Add<EndOfLevelTrigger>(edge);
            }

            // Indices with no case here (3, 4 and any past 8) get only ground, limits, edge
            // trigger and scenery.
            switch (index)
            {
                case 0:
                    // Tutorial layout, all local: stone at 12, butterfly at 23, flower at 35. The
                    // shared zone at 29.5 spans 18 to 41 outside and 20 to 39 inside. The stone's
                    // zone spans 5 to 15.
                    var butterfly = BuildButterfly(root.transform, cc, 23);
                    BuildStone(root.transform, 12);
                    // The chapter's one zone holds both objects, each with its bubble; the butterfly
                    // follows Artie once drawn, so the redraw bubble redraws the flower.
                    var flower = Drawable(root.transform, cc, "Flower shapes", 102, 35, 3, ShapeManager.ShapeTypes.QUARTER_CIRCLE);
                    // The butterfly's bubble is parented two levels above the drawable, to the
                    // Butterfly object itself, so it moves with the butterfly, 6 above it. The
                    // flower's bubble sits at the flower's x of 35.
                    cc.zoomZone = SharedZone(root.transform, "Chapter Zone", 29.5f, 11.5f, 9.5f, flower,
                        ObjectBubble(butterfly.transform.parent.parent, butterfly, 0, 6), ObjectBubble(root.transform, flower, 35, 6));
                    BuildIntro(root.transform, x0);
                    FloorHint(root.transform, 10);
                    break;
                case 1:
                    BuildMeadow(root.transform, cc);
                    break;
                case 2:
                    BuildFarm(root.transform, cc);
                    break;
                case 5:
                    BuildRain(root.transform, cc);
                    break;
                case 6:
                    BuildVillage(root.transform, cc);
                    break;
                case 7:
                    BuildHill(root.transform, cc);
                    break;
                case 8:
                    BuildCity(root.transform, cc);
                    break;
            }
            // Scenery is added for every index, after the chapter's own content.
            BuildScenery(index, root.transform, cc);
        }

        /// <summary>A drawable object: ShapesObjectData with one ShapeData, its locators, drawn lines,
        /// mesh, patterns, collider, the drawn look and its crystal.</summary>
        static ShapesObjectData Drawable(Transform parent, ChapterController cc, string name, int id, float x, float size, ShapeManager.ShapeTypes type, float y = 0)
        {
            // A y of 0 selects the default height 1 + size/2, for example 2.5 for size 3, so an
            // explicit y of 0 cannot be requested.
            var g = Obj(name, parent, x, y == 0 ? 1 + size / 2 : y);
            var sod = g.AddComponent<ShapesObjectData>();
            sod.shapeID = id;
            // These counts match the palettes added next: three colour palettes of plain white and
            // two empty pattern palettes.
            sod.countColorStyle = 3;
            sod.countPatternStyle = 2;
            for (int i = 0; i < 3; i++) sod.colorPalettes.Add(new ShapesObjectData.ColorPalette { colors = new List<Color> { Color.white } });
            for (int i = 0; i < 2; i++) sod.patternPalettes.Add(new ShapesObjectData.PatternPalette { patterns = new List<Texture>() });
            Anim(g);
            Add<EnvironmentItemController>(g);
            Add<EnvironmentColliderRegister>(g);
            Sprite(g, name);

            var shape = Obj("Shape0", g.transform);
            var sd = Add<ShapeData>(shape, s =>
            {
                s.shapeType = type;
                s.objectController = sod;
                s.mustBeDrawn = true;
                s.indexOfDraw = 0;
                // The shape offers three colours, tints of red, green and blue.
                s.colors = new List<Color> { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.3f), new Color(0.3f, 0.4f, 0.9f) };
            });
            var mesh = Obj("Mesh", shape.transform);
            // The mesh is a 2 by 2 quad made of two triangles, with all four vertices white.
            sd.meshFilter = Add<MeshFilter>(mesh, f => f.sharedMesh = new Mesh
            {
                name = name,
                vertices = new[] { new Vector3(-1, -1), new Vector3(-1, 1), new Vector3(1, 1), new Vector3(1, -1) },
                triangles = new[] { 0, 1, 2, 0, 2, 3 },
                colors = new[] { Color.white, Color.white, Color.white, Color.white },
            });
            Add<MeshRenderer>(mesh);
            // h is half the size, so size 3 puts rectangle corners at ±1.5. The quarter circle
            // uses the full size instead: (0,3), (3,0) and the origin.
            float h = size / 2;
            Vector2[] corners = type switch
            {
                // Clockwise outlines; the quarter circle's arc runs round the shape's own position.
                ShapeManager.ShapeTypes.RECTANGLE => new[] { new Vector2(-h, h), new Vector2(h, h), new Vector2(h, -h), new Vector2(-h, -h) },
                ShapeManager.ShapeTypes.QUARTER_CIRCLE => new[] { new Vector2(0, size), new Vector2(size, 0), Vector2.zero },
                _ => new[] { new Vector2(-h, h), new Vector2(h, -h), new Vector2(-h, -h) },
            };
            // There is one locator and one drawn line per corner, named by index: four of each for
            // a rectangle and three for the other types.
            sd.locators = corners.Select((c, i) => Obj("L" + i, shape.transform, c.x, c.y).transform).ToArray();
            sd.drawnLines = corners.Select((c, i) =>
            {
                var line = Obj("DL" + i, shape.transform);
                // Each drawn line starts with its renderer off.
                var lr = Add<LineRenderer>(line, r => r.enabled = false);
                return Add<DrawnLine>(line, d => d.lineRenderer = lr);
            }).ToArray();
            // There are two patterns, matching countPatternStyle, and each is created inactive.
            for (int i = 0; i < 2; i++)
            {
                var pattern = Obj("Pattern" + i, shape.transform);
                Add<PatternShape>(pattern);
                pattern.SetActive(false);
                sd.patterns.Add(new ShapeData.Pattern { pattern = pattern });
            }
            sod.shapeList.Add(sd);

            // The collider is a square of the full size. Its size marker sits at (h, h), half the
            // size up and to the right.
            var collider = Obj("Collider0", g.transform);
            Box(collider, size, size);
            Obj("SizeMarker", collider.transform, h, h);
            sod.colliders = new[] { collider };
            // The drawn look is a separate child of the object, apart from the Shape0 hierarchy.
            sod.objectAfterBeDrawn = Obj("After", g.transform);
            Sprite(sod.objectAfterBeDrawn, name + " drawn");

            // The crystal and its start marker both sit at the object's size above the object's
            // origin.
            var crystal = Obj("Crystal" + id, g.transform, 0, size);
            crystal.AddComponent<RectTransform>();
            var cpc = Add<CrystalPeiceController>(crystal, c =>
            {
                c.connectedShape = sod;
                c.markerNPC = Obj("CrystalStart", g.transform, 0, size).transform;
                c.animator = Anim(crystal);
                c.completeParticleEffect = Obj("CrystalFX", crystal.transform);
                // The completion effect starts hidden.
                c.completeParticleEffect.SetActive(false);
            });
            sod.attachedCrystal = cpc;
            // The event is registered under the crystal's name, which includes the id: NextState
            // fires at 1 s of its activate state.
            Animator.RegisterEvent(crystal.name, "activate", 1f, "NextState");
            // Adding to cc.shapes is the last step, so a caller that must keep an object out of a
            // chapter's list removes it afterwards, as EndDrawable does.
            cc.shapes.Add(sod);
            return sod;
        }

        /// <summary>The drawing zone round an object: the camera zooms, and Artie's bubble offers drawing.</summary>
        static ZoomZone Zone(Transform chapter, ShapesObjectData sod, float x, float outer = 5, float inner = 3, string name = null)
        {
            // Without a name, the zone is named after the object, for example "Tree shapes Zone".
            // x is chapter-local, and the default half widths are 5 outside and 3 inside.
            var zone = ZoneAt(chapter, name ?? sod.name + " Zone", x, outer, inner);
            zone.shapeObjectdata = sod;
            zone.shapeObjects = new[] { sod };
            // A tap on the zone starts drawing this single object.
            zone.onClick.AddPersistentListener(sod.StartDrawMode);
            return zone;
        }

        /// <summary>A chapter's zone of several objects: each object's own bubble offers it until it is
        /// drawn, and Artie's redraw bubble redraws the one given (none when null).</summary>
        static ZoomZone SharedZone(Transform chapter, string name, float x, float outer, float inner, ShapesObjectData redrawn, params SpeechBubbleController[] bubbles)
        {
            var zone = ZoneAt(chapter, name, x, outer, inner);
            // This overrides ZoneAt's default, so Artie does not think here; the objects' own
            // bubbles offer the drawing.
            zone.artieThought = false;
            zone.speechBubbleControllers = bubbles;
            // shapeObjects follows the bubbles' order, taking each bubble's connected shape.
            zone.shapeObjects = bubbles.Select(b => b.connectedShape).ToArray();
            // With redrawn null, no draw listener is added to the zone.
            if (redrawn != null) zone.onClick.AddPersistentListener(redrawn.StartDrawMode);
            return zone;
        }

        /// <summary>An object's own speech bubble: a tap on it starts that object's drawing.</summary>
        static SpeechBubbleController ObjectBubble(Transform parent, ShapesObjectData sod, float x, float y)
        {
            var sbc = Add<SpeechBubbleController>(Obj(sod.name + " Bubble", parent, x, y), b => b.connectedShape = sod);
            sbc.animatorDraw = Bubble("Bubble", sbc.transform, sbc);
            // The bubble art is moved back onto the bubble object's own origin.
            sbc.animatorDraw.transform.localPosition = Vector3.zero;
            sbc.onClick.AddPersistentListener(sod.StartDrawMode);
            return sbc;
        }

        /// <summary>A zoom zone in which Artie thinks: outer and inner half widths round x, 12 high.</summary>
        static ZoomZone ZoneAt(Transform chapter, string name, float x, float outer, float inner)
        {
            var g = Obj(name, chapter, x, 0);
            // The trigger collider is added to the same object that then receives the ZoomZone.
            g.AddComponent<BoxCollider2D>().isTrigger = true;
            return Add<ZoomZone>(g, z =>
            {
                // Corners are relative to the zone. Outer 5 and inner 3 give boxes from −5 to 5
                // and −3 to 3, both from 0 to 12 high.
                z.bottomLeftOuter = new Vector3(-outer, 0);
                z.topRightOuter = new Vector3(outer, 12);
                z.bottomLeftInner = new Vector3(-inner, 0);
                z.topRightInner = new Vector3(inner, 12);
                z.zoomLevel = 12;
                z.artieThought = true;
            });
        }

        /// <summary>"Butterfly shapes" (101), the tutorial object, inside the butterfly that follows Artie once drawn.</summary>
        static ShapesObjectData BuildButterfly(Transform chapter, ChapterController cc, float x)
        {
            // The nesting is Butterfly, then ButterflyImage, then the drawable 4 up. Callers reach
            // the Butterfly object by going two parents up from the drawable.
            var b = Obj("Butterfly", chapter, x, 0);
            var image = Obj("ButterflyImage", b.transform);
            var sod = Drawable(image.transform, cc, "Butterfly shapes", 101, 0, 2, ShapeManager.ShapeTypes.RECTANGLE, 4);
            sod.gameObject.tag = "butterfly";
            Add<ButterFlyController>(b, c =>
            {
                c.butterflyImage = image;
                c.linkedChapter = cc;
                c.butterflyShapes = sod;
                c.leftLimit = cc.leftLimit;
                // The right limit is at twice the chapter width, the end of the next chapter. The
                // left limit is this chapter's own.
                c.rightLimit = Obj("ButterflyRightLimit", chapter, 2 * Width, 0).transform;
            });
            return sod;
        }

        /// <summary>The stone holding the pencil, and the zone where Artie pulls it out.</summary>
        static ZoomZone BuildStone(Transform chapter, float x)
        {
            // The stone stands 1 up at x, with its pencil 1 above it.
            var stone = Obj("Stone", chapter, x, 1);
            Sprite(stone, "stone");
            Add<StonePencilAnimationHelper>(stone, s =>
            {
                s.animator = Anim(stone);
                s.animationNameBroken = "stone_broken";
                s.animationNameNoPencil = "stone_noPencil";
            });
            Add<PencilController>(Obj("WorldPencil", stone.transform, 0, 1));
            // The stand marker is a thin box, 0.5 wide and 4 high, 1.5 to the left of the stone.
            var marker = Obj("StandMarker", chapter, x - 1.5f, 1, "ArtieStandMarker");
            Box(marker, 0.5f, 4, true);
            // Clear of the chapter's zone by more than Artie's width: he leaves one before he enters the other.
            var zone = ZoneAt(chapter, "Stone Zone", x - 2, 5, 3);
            // Artie can enter this zone, but it is not a drawing zone.
            zone.isDrawingZone = false;
            return zone;
        }

        /// <summary>The intro's camera pan over chapter 1 and the god rays it fades in.</summary>
        static void BuildIntro(Transform chapter, float x0)
        {
            // The rays hang from 20 up. Their mesh widens from 10 across at the top to 16 across
            // 20 units lower.
            var rays = Obj("GodRays", chapter, 10, 20);
            rays.transform.localRotation = Quaternion.Euler(0, 0, -20); // slanted, as the sunlight falls
            Add<MeshFilter>(rays, f => f.sharedMesh = new Mesh
            {
                vertices = new[] { new Vector3(-5, 0), new Vector3(5, 0), new Vector3(8, -20), new Vector3(-8, -20) },
            });
            Add<MeshRenderer>(rays);
            var canvas = Add<LW_Canvas>(rays);
            canvas.graphic.list.Add(new LW_Graphic { name = "rays", styles = new LW_Styles { list = { new LW_Fill() } } });
            var particle = Prefab("GodRayParticle");
            Sprite(particle, "ray");
            Add<ParticleController>(particle);
            // The controller is given the ray particle as its only prefab.
            var grc = Add<GodRayController>(rays, g => g.particlePrefabs = new[] { particle });

            var intro = Obj("InitialCutscene", chapter, 5, 0);
            var introCanvas = Add<LW_Canvas>(intro);
            introCanvas.graphic.list.Add(new LW_Graphic { name = "title", styles = new LW_Styles { list = { new LW_Fill() } } });
            Add<InitialCutscene>(intro, c =>
            {
                // The locator sits 40 above the intro object.
                c.locator = Add<InitialCutsceneLocator>(Obj("IntroLocator", intro.transform, 0, 40)).transform;
                // This is a world position: the intro object's x (chapter start + 5) at 25 high,
                // so (5, 25) for the first chapter.
                c.initialPosition = new Vector3(x0 + 5, 25, 0);
                c.lwCanvas = introCanvas;
                c.grc = grc;
            });
        }
    }
}
