/*
 * Tests the tutorial's helper hand. Each test starts a game through DrawPlay, walks Artie to a
 * shape object and taps its bubble. TutorialController then steps through states for the simulated
 * drawing, colour and pattern demos, or shows the helper hand and arrows once the player stays
 * idle. The checks poll the controller's currentState, the hand's screen position, and the
 * object's colour and pattern indices.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// The hand's screen position from GameHost.ScreenOf, compared below with drag and tap
        /// coordinates in pixels.
        /// </summary>
        static Vector2 Hand => GameHost.ScreenOf(TutorialController.instance.helperHand.gameObject);

        /// <summary>Runs frames until the condition holds, at most the seconds given.</summary>
        static void Until(Session s, Func<bool> done, float seconds)
        {
            // Steps in 0.1 s frames, at most seconds × 10 of them (4 s gives 40), and fails if the
            // condition still does not hold.
            for (int i = 0; i < seconds * 10 && !done(); i++) s.Run("wait 0.1");
            Assert.True(done());
        }

        [Fact]
        public void TheFirstButterflyShowsTheHandDrawingAndCustomisingAndEndsTheTutorial()
        {
            using var s = DrawPlay.Start(tutorialDone: false);
            var sod = DrawPlay.WalkToObject(s, "Butterfly shapes");
            DrawPlay.TapBubble(s, sod);
            var tc = TutorialController.instance;
            Assert.Equal(TutorialController.State.Drawing_Simulated, tc.currentState);
            Assert.False(Session.Find("DrawingCanvas").activeInHierarchy);

            // The hand draws the first line; a player's drag meanwhile counts for nothing.
            DrawPlay.Drag(s, DrawPlay.Corner(sod, 2), DrawPlay.Corner(sod, 3), 0.5f);
            Until(s, () => DrawPlay.LineDrawn(sod, 0), 1);
            Assert.False(DrawPlay.LineDrawn(sod, 2));
            Until(s, () => tc.currentState == TutorialController.State.Drawing_TutorialPart2, 4);
            DrawPlay.DrawOutline(s, sod, 1);
            Assert.True(DrawingManager.GetInstance().isCustomizingMode);

            // The colour demo: sideways across the middle, then a colour; the player copies it.
            Assert.Equal(TutorialController.State.Customizing_Simulated, tc.currentState);
            s.Run("wait 1");
            // The hand sits at screen y 360, with x between 330 and 950: a sideways swipe across
            // the middle.
            Assert.Equal(360, Hand.y, 0);
            Assert.InRange(Hand.x, 330, 950);
            Assert.False(Session.Find("CustomizingCanvas").activeInHierarchy);
            Until(s, () => sod.indexColorStyle == 1, 4);
            // The player's sideways drag across the middle moves the colour index from the demo's
            // 1 to 2.
            s.Run("drag 400 360 900 360 0.5");
            Assert.Equal(2, sod.indexColorStyle);

            // The pattern demo: top to bottom, then a pattern; the player copies it.
            Until(s, () => sod.indexPatternStyle == 1, 5);
            // A top-to-bottom drag moves the pattern index from the demo's 1 to 0.
            s.Run("drag 640 600 640 150 0.5");
            Assert.Equal(0, sod.indexPatternStyle);
            Assert.True(Session.Find("CustomizingCanvas").activeInHierarchy);

            s.Run("click FinishButton", "wait 1");
            Assert.True(sod.alreadyDrawn);
            Assert.True(PlayerPrefsManager.GetBoolean("tutorialButterflyDone"));
            // The save holds the player's choices, colour 2 and pattern 0, and not the demo's.
            Assert.Equal((2, 0), (ES2.Load<ShapesObjectDataSaveFile>("Shape101.shape").colourIndex, ES2.Load<ShapesObjectDataSaveFile>("Shape101.shape").patternIndex));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FinishingTheCustomisingDemoUncopiedEndsItAndKeepsTheSavedColour()
        {
            using var s = DrawPlay.Start(tutorialDone: false);
            var sod = DrawPlay.WalkToObject(s, "Butterfly shapes");
            DrawPlay.TapBubble(s, sod);
            var tc = TutorialController.instance;
            Until(s, () => tc.currentState == TutorialController.State.Drawing_TutorialPart2, 5);
            DrawPlay.DrawOutline(s, sod, 1);

            // The finish button comes back while the colour demo runs on.
            Until(s, () => Session.Find("CustomizingCanvas").activeInHierarchy, 15);
            s.Run("click FinishButton", "wait 1");
            // Finishing stops the simulated input and hides the hand. Five seconds later the
            // object still shows the saved colour, so the demo changed nothing more.
            Assert.False(Session.Find("DrawingRig").GetComponent<CustomizeInputController>().simulatingMode);
            Assert.False(tc.helperHand.activated);
            s.Run("wait 5");
            Assert.Equal(ES2.Load<ShapesObjectDataSaveFile>("Shape101.shape").colourIndex, sod.indexColorStyle);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void IdleDrawingBringsTheHelperHandAndCustomisingTheArrowsAndASidewaysHand()
        {
            using var s = DrawPlay.Start(chapter: 1);
            CutScenePlay.PastArrival(s);
            var sod = DrawPlay.WalkToObject(s, "Tree shapes");
            DrawPlay.TapBubble(s, sod);
            var tc = TutorialController.instance;
            // Waits until one second before the drawing helper's delay, so the hand must not have
            // appeared yet; 1.2 s more takes it past.
            s.Run("wait " + (tc.delay_HelperDrawing - 1));
            Assert.NotEqual(TutorialController.State.Drawing_Helper, tc.currentState);

            // The hand shows the top line, from its left corner.
            s.Run("wait 1.2");
            Assert.Equal(TutorialController.State.Drawing_Helper, tc.currentState);
            Assert.True(tc.helperHand.activated);
            // The hand is on the top edge's y, starting at least a pixel right of corner 0 and not
            // past corner 1.
            Assert.Equal(DrawPlay.Corner(sod, 0).y, Hand.y, 0);
            Assert.InRange(Hand.x, DrawPlay.Corner(sod, 0).x + 1, DrawPlay.Corner(sod, 1).x);

            DrawPlay.DrawOutline(s, sod);
            s.Run("wait 1.5");
            // Checks the first image of the horizontal arrow helper: active and more than half
            // opaque 1.5 s after the outline is drawn.
            var arrow = Session.Find("ArrowHelperH").GetComponent<ArrowHelper>().images[0];
            Assert.True(arrow.gameObject.activeInHierarchy);
            Assert.True(arrow.color.a > 0.5f);

            // Idle in customising: the hand shows a colour swipe, sideways.
            s.Run("wait " + tc.delay_HelperCustomizing);
            Assert.Equal(TutorialController.State.Customizing_HorizontalHelper, tc.currentState);
            s.Run("wait 0.2");
            Assert.Equal(360, Hand.y, 0);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
