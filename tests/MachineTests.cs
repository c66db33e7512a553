/*
 * Exercises the drawn machines of chapters 7 and 8 and the chapter-1 floor hint. Each test starts
 * a session at a chapter or from seeded saves, draws through the shared Draw helper, then checks
 * animators, sounds, sprites and saved flags. MapTests also calls Draw, so Draw must leave the
 * session back in play with the object marked drawn. Tests that restart wait 6 s, then check that
 * a state survived.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The drawn machines and the village: chapters 07 and 08, from saves there; the floor hint of chapter 01.</summary>
    public class MachineTests
    {
        /// <summary>
        /// An x offset of six scene widths; the walk targets in the village test are measured from
        /// it.
        /// </summary>
        const float Village = 6 * Scenes.Width;

        /// <summary>Offers the object, joins its dots and finishes customising it.</summary>
        internal static void Draw(Session s, string name)
        {
            var sod = DrawPlay.WalkToObject(s, name);
            DrawPlay.TapBubble(s, sod);
            DrawPlay.DrawOutline(s, sod);
            s.Run("wait 0.5", "click FinishButton", "wait 1");
            Assert.True(sod.alreadyDrawn);
        }

        /// <summary>
        /// Counts only active clones of the bubble, so popped or destroyed ones drop out.
        /// </summary>
        static GameObject[] SoapBubbles() => Engine.Objects().Where(g => g.name == "SoapBubble(Clone)" && g.activeInHierarchy).ToArray();

        [Fact]
        public void TheDrawnBubbleMachineBlowsRisingBubblesAndATapPopsOneWhileTheOthersLiveOn()
        {
            using var s = DrawPlay.Start(chapter: 7);
            s.Run("wait 2");
            Assert.Empty(SoapBubbles());

            Draw(s, "Bubble machine shapes");
            s.Run("wait 1");
            var bubbles = SoapBubbles();
            Assert.True(bubbles.Length >= 4);
            float y = bubbles[0].transform.position.y;
            s.Run("wait 0.5");
            Assert.True(bubbles[0].transform.position.y > y);
            Assert.Contains("bubbleAppearSFX", DrawPlay.Sounds);

            // One that no other bubble covers: a tap pops every bubble under it.
            var popped = SoapBubbles().First(b => SoapBubbles().Count(o => o.GetComponent<Collider2D>().OverlapPoint(b.transform.position)) == 1);
            // The last other bubble must survive the pop and be gone 8 s later.
            var other = SoapBubbles().Last(b => b != popped);
            float x = DrawPlay.Artie.x;
            DrawPlay.ClearSounds();
            s.Run(WorldKit.Tap(popped));
            Assert.Equal("Pop", popped.GetComponent<Animator>().CurrentState());
            // Only sound names starting with "bubbleD" are compared, so other sounds from the tap
            // do not disturb the order check.
            Assert.Equal(new[] { "bubbleDie", "bubbleDisappearSFX" }, DrawPlay.Sounds.Where(c => c.StartsWith("bubbleD")));
            s.Run("wait 0.5");
            Assert.True(popped == null);
            Assert.NotEqual("Pop", other.GetComponent<Animator>().CurrentState());
            // Tapping a bubble must not make Artie walk.
            Assert.Equal(x, DrawPlay.Artie.x);
            s.Run("wait 8");
            Assert.True(other == null);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheDrawnWindmillSpinsAndItsCloudBlowsHappilyOnce()
        {
            using var s = DrawPlay.Start(chapter: 7);
            var cloud = Session.Find("WindCloud").GetComponent<Animator>();
            Draw(s, "Windmill");
            s.Run("wait 2");
            // The cloud's played list must hold exactly this one entry: one happy blow and nothing
            // else.
            Assert.Equal(new[] { "0:blow_happy" }, cloud.played);
            Assert.Single(DrawPlay.Sounds, "windmillTada");
            Assert.Contains("on=active", GameHost.Show("Windmill/Blades"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheDrawnBusLoadsTheTownspeople()
        {
            using var s = DrawPlay.Start(chapter: 7);
            Draw(s, "Bus shapes");
            Assert.Equal("LoadAndMove", Session.Find("Bus").GetComponent<Animator>().CurrentState());
            s.Run("wait 3");
            foreach (var i in new[] { 1, 2, 3 })
            {
                var person = Session.Find("Townsperson" + i);
                Assert.Equal(new[] { "0:walk", "0:neutral" }, person.GetComponent<Animator>().played);
                Assert.Equal("behind drawing", person.GetComponent<SpriteRenderer>().sortingLayerName);
            }
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheCoachLeftUndrawnStaysPutAndOnceDrawnDrivesRightSpeedingUp()
        {
            using var s = DrawPlay.Start(chapter: 2);
            var coach = Session.Find("Coach").transform;
            float x0 = coach.position.x;
            var sod = DrawPlay.WalkToObject(s, "Coach shapes");
            DrawPlay.TapBubble(s, sod);
            s.Run("click ExitButton", "wait 3");
            Assert.Equal(x0, coach.position.x);

            Draw(s, "Coach shapes");
            float x1 = coach.position.x;
            s.Run("wait 1");
            float x2 = coach.position.x;
            s.Run("wait 1");
            Assert.True(x1 > x0 && x2 > x1);
            // Speeding up means the second second covers more ground than the first. For example,
            // 10 → 11 → 13 passes, while 10 → 12 → 13 fails.
            Assert.True(coach.position.x - x2 > x2 - x1);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AtAHouseDoorInTheDrawnVillageArtieOffersToRedrawThatHouse()
        {
            // Houses 701–703 are seeded drawn, redrawable and tappable before chapter 6 starts.
            using var s = DrawPlay.Start(chapter: 6, shapes: new[] { 701, 702, 703 }.Select(id =>
                new ShapesObjectDataSaveFile { id = id, shapeDrawn = true, reDrawable = true, canTap = true }).ToArray());
            DrawPlay.WalkToObject(s, "House2 shapes");
            Assert.Contains("on=active", GameHost.Show("BubbleRedraw"));
            // At Village+35 no redraw bubble is active. The walk on to +52 only checks that
            // nothing throws.
            DrawPlay.WalkTo(s, Village + 35);
            Assert.DoesNotContain("on=active", GameHost.Show("BubbleRedraw"));
            DrawPlay.WalkTo(s, Village + 52);
            Assert.Empty(Engine.Exceptions);

            DrawPlay.WalkTo(s, Village + 35);
            var house = DrawPlay.WalkToObject(s, "House2 shapes");
            DrawPlay.Tap(s, "BubbleRedraw");
            Assert.True(DrawingManager.GetInstance().isDrawing);
            Assert.Same(house, DrawingManager.GetInstance().shapesObjectData);
            Assert.Single(ChapterManager.instance.currentChapter.shapes, h => h.waitingToDraw);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void DrawingTheHillsLastObjectRunsItsStartUpAndSoDoesContinuingTheDrawnHill()
        {
            // Objects 801 and 802 are seeded drawn, which makes the bus the last object of the
            // hill.
            using var s = DrawPlay.Start(chapter: 7, shapes: Session.Drawn(801, 802));
            // Checks four start-up effects together: kite flying, fog hidden, rainbow shown and
            // lookout zone linked. Passing false expects none of them.
            void StartedUp(bool yes)
            {
                Assert.Equal(yes, Session.Find("Kite").GetComponent<Animator>().played.Contains("0:kite_fly"));
                Assert.Equal(!yes, Session.Find("HillFog").activeSelf);
                Assert.Equal(yes, Session.Find("Rainbow").activeSelf);
                Assert.Equal(yes, Session.Find("Lookout Zone").GetComponent<ZoomZone>().isLinkedToBubble);
            }
            StartedUp(false);
            Draw(s, "Bus shapes");
            StartedUp(true);

            s.Restart();
            s.Run("wait 6");
            StartedUp(true);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheFloorHintHidesForGoodOnceArtieComesNearIt()
        {
            using var s = DrawPlay.Start(pencil: false);
            var hint = Session.Find("TutorialFloorHint");
            Assert.True(hint.activeSelf);
            DrawPlay.WalkTo(s, 16);
            Assert.False(hint.activeSelf);
            // The flag is saved when the hint hides. After the restart below, the hint is still
            // inactive.
            Assert.True(PlayerPrefsManager.GetBoolean(PlayerPrefsManager.tutorialHintFloor));

            s.Restart();
            s.Run("wait 6");
            Assert.False(Session.Find("TutorialFloorHint").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
