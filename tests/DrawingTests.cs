/*
 * Tests drawing a shape and what follows it. DrawPlay plays the player's side: walking by tapping
 * the ground, tapping bubbles, dragging between the screen positions of a shape's corners, and
 * reading one-shot sounds. The tests assert on DrawingManager, DrawingInputController, the shapes'
 * objects and what ES2 saved. A drawing goes walk to the object, tap its bubble, join the corners,
 * customise with swipes, then finish or exit. Several tests restart the session to see what the
 * save restores.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A player's moves for the drawing jobs: walking to a place, the bubble, the corners.</summary>
    static class DrawPlay
    {
        /// <summary>A started game whose intro was seen, from a save: the chapter, the pencil, drawn shapes.</summary>
        public static Session Start(bool pencil = true, bool tutorialDone = true, int chapter = 0, params ShapesObjectDataSaveFile[] shapes)
        {
            // The chapter index, pencil and drawn shapes go into the save the session starts from.
            var s = Session.ContinuedIn(chapter, pencil, shapes);
            // Read only when a drawing starts.
            if (tutorialDone) PlayerPrefsManager.SetBoolean("tutorialButterflyDone", true);
            return s;
        }

        public static Vector3 Artie => ArtieMotorController.instance.transform.position;

        /// <summary>
        /// Writes whole pixels in the invariant culture, so a decimal comma never enters a command:
        /// (412.6, 99.2) gives "413 99".
        /// </summary>
        public static string P(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "{0:F0} {1:F0}", p.x, p.y);

        /// <summary>Taps the ground at a world x, under any object there, and waits until Artie stops
        /// there (or is held).</summary>
        public static void WalkTo(Session s, float x)
        {
            s.Run("tap " + P(Camera.main.WorldToScreenPoint(new Vector3(x, Scenes.GroundY + 0.3f, 0))));
            // Checks every half second, up to 40 times (20 s), until Artie is within 0.3 of x. A
            // half second with no change in x ends it early, since he has stopped short or is
            // held.
            for (int i = 0; i < 40 && Mathf.Abs(Artie.x - x) > 0.3f; i++)
            {
                float before = Artie.x;
                s.Run("wait 0.5");
                if (Artie.x == before) break;
            }
        }

        /// <summary>Walks to a drawable object in its zone, where a bubble offers it.</summary>
        public static ShapesObjectData WalkToObject(Session s, string name)
        {
            var sod = Session.Find(name).GetComponent<ShapesObjectData>();
            WalkTo(s, sod.transform.position.x);
            // A half second more for the bubble to come up.
            s.Run("wait 0.5");
            return sod;
        }

        /// <summary>
        /// Taps the object's screen position and waits a second for the result.
        /// </summary>
        public static void Tap(Session s, string name) => s.Run("tap " + P(GameHost.ScreenOf(Session.Find(name))), "wait 1");

        /// <summary>Taps the bubble that offers the object: its own in a zone of several, else Artie's.</summary>
        public static void TapBubble(Session s, ShapesObjectData sod) => Tap(s, Session.Find(sod.name + " Bubble") != null ? sod.name + " Bubble/Bubble" : "BubbleDraw");

        /// <summary>The screen position of corner i of the object's first shape, under the drawing camera.</summary>
        public static Vector2 Corner(ShapesObjectData sod, int i) => GameHost.ScreenOf(sod.shapeList[0].locators[i % sod.shapeList[0].locators.Length].gameObject);

        /// <summary>
        /// Sends one straight drag between two screen points, 1.5 s long unless told otherwise.
        /// </summary>
        public static void Drag(Session s, Vector2 a, Vector2 b, float seconds = 1.5f) =>
            s.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", P(a), P(b), seconds));

        /// <summary>Joins the corners of the first shape one after another, around the outline.</summary>
        public static void DrawOutline(Session s, ShapesObjectData sod, int fromCorner = 0)
        {
            // Each drag runs from corner i to i + 1, the last one back to corner 0 by the wrap.
            // With 4 corners and fromCorner 1 the drags are 1→2, 2→3 and 3→0.
            int n = sod.shapeList[0].locators.Length;
            for (int i = fromCorner; i < n; i++) Drag(s, Corner(sod, i), Corner(sod, i + 1));
        }

        /// <summary>Round a quarter circle's arc from the top corner to the right one, then the two straight lines, in one drag.</summary>
        public static void DrawQuarterCircle(Session s, ShapesObjectData sod)
        {
            Vector2 centre = GameHost.ScreenOf(sod.shapeList[0].gameObject), top = Corner(sod, 0);
            // The radius is the top corner's distance from the centre, both measured on screen.
            float r = (top - centre).magnitude;
            // Nineteen points at i·π/36 for i = 0..18 cover 0 to 90 degrees in 5-degree steps.
            // With sin on x and cos on y they start at centre + (0, r), the top, and end at centre
            // + (r, 0). Corner 2 and the top then trace the two straight lines, and the whole path
            // is one 6 s drag.
            var path = Enumerable.Range(0, 19).Select(i => centre + r * new Vector2(Mathf.Sin(i * Mathf.PI / 36), Mathf.Cos(i * Mathf.PI / 36)))
                .Concat(new[] { Corner(sod, 2), top });
            s.Run("drag " + string.Join(" ", path.Select(P)) + " 6");
        }

        /// <summary>The one-shot sounds played through the ambience since the last clear.</summary>
        public static List<string> Sounds => Session.Find("Ambience").GetComponents<AudioSource>().SelectMany(a => a.oneShots).ToList();
        /// <summary>
        /// Empties the one-shot lists so Sounds reports only what comes after.
        /// </summary>
        public static void ClearSounds() { foreach (var a in Session.Find("Ambience").GetComponents<AudioSource>()) a.oneShots.Clear(); }

        /// <summary>
        /// A line counts as drawn when its renderer is enabled.
        /// </summary>
        public static bool LineDrawn(ShapesObjectData sod, int i) => sod.shapeList[0].drawnLines[i].lineRenderer.enabled;
    }

    public class DrawingTests
    {
        [Fact]
        public void WalkingToTheStoneHoldsArtieWhileHePullsThePencilThenHeWalksOn()
        {
            using var s = DrawPlay.Start(pencil: false);
            var marker = Session.Find("StandMarker").transform.position.x;
            var stone = Session.Find("Stone").GetComponent<Animator>();
            Assert.False(ArtieAnimationController.instance.hasPencil);

            // Without the pencil, Artie is held at StandMarker though sent 6 past it, and pulls
            // the pencil to PencilIntro music.
            DrawPlay.WalkTo(s, marker + 6);
            Assert.Equal(marker, DrawPlay.Artie.x, 2);
            Assert.True(ArtieMotorController.instance.pullingPencil);
            Assert.Equal("artie_pencilPull", Session.Find("ArtieImage").GetComponent<Animator>().CurrentState());
            Assert.True(PauseTests.Playing("Music", "music PencilIntro"));
            // Two seconds later the stone is broken and empty, and the pencil is his. Start music
            // is back and the god rays are faded to 0.
            s.Run("wait 2");
            Assert.Contains("0:stone_broken", stone.played);
            Assert.Equal("stone_noPencil", stone.CurrentState());
            Assert.True(ArtieAnimationController.instance.hasPencil);
            Assert.False(ArtieMotorController.instance.pullingPencil);
            Assert.True(PauseTests.Playing("Music", "music Start"));
            Assert.Equal(0, ((LineWorks.LW_Fill)Session.Find("GodRays").GetComponent<LineWorks.LW_Canvas>().graphic.list[0].styles.list[0]).opacity);

            // On from the stone's zone into the chapter's: the camera zooms in and the pencil stays out.
            DrawPlay.WalkTo(s, marker + 12);
            // Compared to whole units: the stone no longer holds him.
            Assert.Equal(marker + 12, DrawPlay.Artie.x, 0);
            Assert.Equal(Session.Find("Chapter Zone").GetComponent<ZoomZone>().zoomLevel, Camera.main.orthographicSize);
            Assert.True(ArtieAnimationController.instance.pencilOut);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheBubbleStartsDrawingAndJoiningTheDotsCompletesEveryLineThenCustomisingStarts()
        {
            using var s = DrawPlay.Start();
            var sod = DrawPlay.WalkToObject(s, "Butterfly shapes");
            // Several objects share this zone, so the butterfly's own bubble is the one shown.
            Assert.Contains("on=active", GameHost.Show("Butterfly shapes Bubble/Bubble"));

            DrawPlay.TapBubble(s, sod);
            var dm = DrawingManager.GetInstance();
            Assert.True(dm.isDrawing);
            Assert.True(Session.Find("DrawingCamera").GetComponent<Camera>().enabled);
            Assert.True(Session.Find("DrawingCanvas").activeInHierarchy);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music Drawing");
            // The dots run round the outline from corner 0, each line's first dot on its corner.
            Assert.Equal(32, dm.dotsList.Count(d => d.gameObject.activeSelf));
            Assert.Equal(DrawPlay.Corner(sod, 0), GameHost.ScreenOf(dm.dotsList[0].gameObject));
            Assert.Equal(DrawPlay.Corner(sod, 1), GameHost.ScreenOf(dm.dotsLineList[1][0].gameObject));

            DrawPlay.ClearSounds();
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 0), DrawPlay.Corner(sod, 1));
            Assert.True(DrawPlay.LineDrawn(sod, 0));
            Assert.False(DrawPlay.LineDrawn(sod, 1));
            Assert.True(dm.fx01.gameObject.activeSelf);
            // progressClip is filtered out, leaving exactly the start clip and the correct-end
            // clip, in that order.
            Assert.Equal(new[] { "startClip", "endCorrectClip" }, DrawPlay.Sounds.Where(c => c != "progressClip"));
            Assert.Equal(1, dm.dotsLineList[0].Count(d => d.gameObject.activeSelf));

            // The remaining drags from corner 1 close the outline; drawing ends and customising
            // begins.
            DrawPlay.DrawOutline(s, sod, 1);
            Assert.False(dm.isDrawing);
            Assert.True(dm.isCustomizingMode);
            // Only these two are picked out, and completeDrawingComplete must come before
            // fillClip.
            Assert.Equal(new[] { "completeDrawingComplete", "fillClip" }, DrawPlay.Sounds.Where(c => c == "fillClip" || c == "completeDrawingComplete"));
            Assert.DoesNotContain("endWrongClip", DrawPlay.Sounds);
            Assert.True(sod.shapeList[0].gameObject.activeSelf);
            Assert.True(sod.objectAfterBeDrawn.activeSelf);
            Assert.DoesNotContain(dm.dotsList, d => d.gameObject.activeSelf);
            // The customising canvas shows half a second later.
            s.Run("wait 0.5");
            Assert.True(Session.Find("CustomizingCanvas").activeInHierarchy);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AQuarterCircleLineIsDrawnByFollowingItsArc()
        {
            using var s = DrawPlay.Start();
            var sod = DrawPlay.WalkToObject(s, "Flower shapes");
            DrawPlay.TapBubble(s, sod);
            Assert.Equal(ShapeData.LineData.LineType.QUATER_CIRCLE, sod.shapeList[0].lineDataList[0].lineType);

            // Straight across the arc's chord fails.
            DrawPlay.ClearSounds();
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 0), DrawPlay.Corner(sod, 1));
            Assert.Contains("endWrongClip", DrawPlay.Sounds);
            Assert.False(DrawPlay.LineDrawn(sod, 0));

            DrawPlay.ClearSounds();
            // The arc path draws the arc and both straight lines, which completes the flower with
            // no wrong-end sound.
            DrawPlay.DrawQuarterCircle(s, sod);
            Assert.DoesNotContain("endWrongClip", DrawPlay.Sounds);
            Assert.True(DrawingManager.GetInstance().isCustomizingMode);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADragLeavingTheLineFailsAndALineEndingWhereNothingIsLeftEndsTheDragCleanly()
        {
            using var s = DrawPlay.Start();
            var sod = DrawPlay.WalkToObject(s, "Butterfly shapes");
            DrawPlay.TapBubble(s, sod);
            var input = DrawingInputController.instance;

            // Off the band: from corner 0 toward the middle of the shape.
            DrawPlay.ClearSounds();
            var c0 = DrawPlay.Corner(sod, 0);
            // Moves 80 pixels right and 80 down on screen, in 0.5 s.
            DrawPlay.Drag(s, c0, c0 + new Vector2(80, -80), 0.5f);
            Assert.Contains("endWrongClip", DrawPlay.Sounds);
            Assert.False(DrawPlay.LineDrawn(sod, 0));
            Assert.False(DrawPlay.LineDrawn(sod, 3));
            Assert.False(input.dragging);
            Assert.Equal(32, DrawingManager.GetInstance().dotsList.Count(d => d.gameObject.activeSelf));
            // The failed drag from a corner was a try.
            Assert.Equal(0f, input.GetAccuracy());

            // Lines 0 and 2, then line 1 ends on corner 2, where both lines are drawn.
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 0), DrawPlay.Corner(sod, 1));
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 2), DrawPlay.Corner(sod, 3));
            DrawPlay.ClearSounds();
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 1), DrawPlay.Corner(sod, 2));
            Assert.True(DrawPlay.LineDrawn(sod, 1));
            Assert.DoesNotContain("endWrongClip", DrawPlay.Sounds);
            Assert.False(input.dragging);

            DrawPlay.Drag(s, DrawPlay.Corner(sod, 3), DrawPlay.Corner(sod, 0));
            Assert.True(DrawingManager.GetInstance().isCustomizingMode);
            // Five drags from a corner and four line ends, one failed drag.
            Assert.Equal(800f / 9, input.GetAccuracy(), 1);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CustomisingSwipesPickColourAndPatternAndFinishingSavesThemAndTheLevelAcrossARestart()
        {
            // Chapter index 1 is chapter 2, whose tree is offered only after the monster's
            // arrival.
            using var s = DrawPlay.Start(chapter: 1);
            CutScenePlay.PastArrival(s);
            var sod = DrawPlay.WalkToObject(s, "Tree shapes");
            DrawPlay.TapBubble(s, sod);
            DrawPlay.DrawOutline(s, sod);
            // Gives customising half a second to open, then swipes horizontally (x 400→900 at y
            // 360) and vertically (y 200→600 at x 640), each for 0.5 s. The two swipes leave
            // colour and pattern at index 1.
            s.Run("wait 0.5", "drag 400 360 900 360 0.5", "drag 640 200 640 600 0.5");
            Assert.Equal(1, sod.indexColorStyle);
            Assert.Equal(1, sod.indexPatternStyle);
            Assert.True(Session.Find("ArrowHelperH").activeInHierarchy);

            s.Run("click FinishButton", "wait 1");
            Assert.False(DrawingManager.GetInstance().isCustomizingMode);
            Assert.False(Session.Find("DrawingCamera").GetComponent<Camera>().enabled);
            Assert.True(sod.alreadyDrawn);
            // The mesh's first vertex colour is the shape's colour 1, so the pick reached the
            // mesh.
            Assert.Equal(sod.shapeList[0].colors[1], sod.shapeList[0].meshFilter.mesh.colors[0]);
            Assert.True(sod.shapeList[0].patterns[1].pattern.activeSelf);
            // Right after finishing, Artie is still held. The level counter reaches 2, and both
            // the shape and its crystal are saved under id 201.
            Assert.Equal(ArtieMoveState.Restricted, ArtieMotorController.instance.moveState);
            Assert.True(ChapterManager.instance.currentChapter.allShapesDrawn);
            Assert.Equal(2, ChapterManager.instance.GetLatestLevel());
            var saved = ES2.Load<ShapesObjectDataSaveFile>("Shape201.shape");
            Assert.True(saved.shapeDrawn);
            Assert.Equal((1, 1), (saved.colourIndex, saved.patternIndex));
            Assert.True(ES2.Exists("Crystal201.crystal"));

            // The crystal flies to the map; then Artie has done celebrating and walks again.
            s.Run("wait 8");
            Assert.True(Session.Find("Piece201").activeSelf);
            Assert.Equal("idle_off", sod.attachedCrystal.animator.CurrentState());
            Assert.NotEqual(ArtieMoveState.Restricted, ArtieMotorController.instance.moveState);
            // A tap on the new object is a tap on it, not a walk there.
            float x = DrawPlay.Artie.x;
            // Taps 1.2 right of the object's first collider; Artie's x stays exactly the same.
            s.Run("tap " + DrawPlay.P(Camera.main.WorldToScreenPoint(sod.colliders[0].transform.position + new Vector3(1.2f, 0))), "wait 1");
            Assert.Equal(x, DrawPlay.Artie.x);

            // After a restart the tree, its styles, the level and the map piece all come back from
            // the save.
            s.Restart();
            s.Run("wait 6");
            sod = Session.Find("Tree shapes").GetComponent<ShapesObjectData>();
            Assert.True(sod.alreadyDrawn);
            Assert.Equal((1, 1), (sod.indexColorStyle, sod.indexPatternStyle));
            Assert.Equal(sod.shapeList[0].colors[1], sod.shapeList[0].meshFilter.mesh.colors[0]);
            Assert.True(sod.shapeList[0].patterns[1].pattern.activeSelf);
            Assert.Equal(2, ChapterManager.instance.GetLatestLevel());
            Assert.True(Session.Find("Piece201").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LeavingADrawingEarlyFinishesItOnceAndPutsTheUndrawnObjectBack()
        {
            using var s = DrawPlay.Start();
            var sod = DrawPlay.WalkToObject(s, "Butterfly shapes");
            var place = sod.transform.position;
            DrawPlay.TapBubble(s, sod);
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 0), DrawPlay.Corner(sod, 1));
            Assert.True(DrawPlay.LineDrawn(sod, 0));

            // A second exit press before the first is done does not finish it again: a walk
            // begun once the drawing is left goes on.
            s.Run("click ExitButton", "wait 0.2", "key Escape", "wait 0.1");
            Assert.Equal("Pressed", Session.Find("ExitButton").GetComponent<Animator>().CurrentState());
            Assert.False(DrawingManager.GetInstance().isDrawing);
            float x = DrawPlay.Artie.x;
            // Taps 10 units right of Artie; a second later he is walking and more than 1.5 units
            // on.
            s.Run("tap " + DrawPlay.P(Camera.main.WorldToScreenPoint(DrawPlay.Artie + new Vector3(10, 0))), "wait 1");
            Assert.Equal(ArtieMoveState.Walking, ArtieMotorController.instance.moveState);
            Assert.True(DrawPlay.Artie.x > x + 1.5f);

            var dm = DrawingManager.GetInstance();
            Assert.False(dm.isDrawing);
            Assert.False(Session.Find("DrawingCamera").GetComponent<Camera>().enabled);
            Assert.False(Session.Find("DrawingCanvas").activeInHierarchy);
            Assert.False(Session.Find("ArtieOverlayPanel").activeInHierarchy);
            Assert.Equal(place, sod.transform.position);
            Assert.False(sod.alreadyDrawn);
            Assert.False(sod.waitingToDraw);
            Assert.False(sod.colliders[0].activeSelf);
            Assert.False(DrawPlay.LineDrawn(sod, 0));
            Assert.DoesNotContain(dm.dotsList, d => d.gameObject.activeSelf);
            Assert.False(ES2.Exists("Shape101.shape"));

            // The bubble offers it again, and it draws from the start.
            DrawPlay.WalkToObject(s, "Butterfly shapes");
            DrawPlay.TapBubble(s, sod);
            Assert.True(dm.isDrawing);
            Assert.Equal(32, dm.dotsList.Count(d => d.gameObject.activeSelf));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADrawnObjectOfADrawnChapterOffersARedrawAndSavesTheNewColour()
        {
            // Chapter index 1, with the tree (201) saved drawn, redrawable and in colour 1. All
            // the chapter's shapes are drawn, so the redraw bubble is offered instead of the draw
            // bubble.
            using var s = DrawPlay.Start(chapter: 1, shapes: new ShapesObjectDataSaveFile { id = 201, shapeDrawn = true, reDrawable = true, colourIndex = 1, canTap = true });
            var sod = DrawPlay.WalkToObject(s, "Tree shapes");
            Assert.True(ChapterManager.instance.currentChapter.allShapesDrawn);
            Assert.DoesNotContain("on=active", GameHost.Show("BubbleDraw"));
            Assert.Contains("on=active", GameHost.Show("BubbleRedraw"));

            DrawPlay.Tap(s, "BubbleRedraw");
            Assert.True(DrawingManager.GetInstance().isDrawing);
            // A redraw starts from colour index 0, not the saved 1.
            Assert.Equal(0, sod.indexColorStyle);
            DrawPlay.DrawOutline(s, sod);
            // A right-to-left swipe, then Escape: customising ends, colour 2 and the redrawn flag
            // are saved, and the redraw bubble goes off.
            s.Run("wait 0.5", "drag 900 360 400 360 0.5", "key Escape", "wait 1");
            Assert.False(DrawingManager.GetInstance().isCustomizingMode);
            var saved = ES2.Load<ShapesObjectDataSaveFile>("Shape201.shape");
            Assert.Equal(2, saved.colourIndex);
            Assert.True(saved.shapeRedrawn);
            Assert.Equal(sod.shapeList[0].colors[2], sod.shapeList[0].meshFilter.mesh.colors[0]);
            Assert.DoesNotContain("on=active", GameHost.Show("BubbleRedraw"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void InAZoneOfSeveralObjectsADrawnOneIsNotOfferedAgainAndARedrawClosesTheRedrawBubble()
        {
            // Only the flower (102) is saved drawn: its bubble stays off while the butterfly's is
            // on.
            using (var s = DrawPlay.Start(shapes: Session.Drawn(102)))
            {
                DrawPlay.WalkToObject(s, "Flower shapes");
                Assert.DoesNotContain("on=active", GameHost.Show("Flower shapes Bubble/Bubble"));
                Assert.Contains("on=active", GameHost.Show("Butterfly shapes Bubble/Bubble"));
            }
            // Both objects are saved drawn and redrawable, so the shared zone offers a redraw.
            var drawn = System.Array.ConvertAll(new[] { 101, 102 }, id => new ShapesObjectDataSaveFile { id = id, shapeDrawn = true, reDrawable = true, canTap = true });
            using (var s = DrawPlay.Start(shapes: drawn))
            {
                var sod = DrawPlay.WalkToObject(s, "Flower shapes");
                DrawPlay.Tap(s, "BubbleRedraw");
                // The redraw bubble picked the flower, where Artie stands.
                Assert.Same(sod, DrawingManager.GetInstance().shapesObjectData);
                DrawPlay.DrawQuarterCircle(s, sod);
                // Finishing saves shape 102 as redrawn and closes the redraw bubble.
                s.Run("wait 0.5", "click FinishButton", "wait 1");
                Assert.True(ES2.Load<ShapesObjectDataSaveFile>("Shape102.shape").shapeRedrawn);
                Assert.DoesNotContain("on=active", GameHost.Show("BubbleRedraw"));
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}
