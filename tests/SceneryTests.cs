/*
 * Tests taps on scenery and drawn objects in a continued game, and the analytics events they send.
 * Taps on the tree and the mushroom change animator states, sprite colours and one-shot sounds
 * without moving Artie. Taps on a drawn object and on the farmer NPC send click events, which are
 * counted through Analytics.Sent. The last test fills the event quota, both per event name and in
 * total. Each test starts through Session.ContinuedIn, so the chapter and the drawn shapes come
 * from saves written before the game loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

namespace Game.Tests
{
    public class SceneryTests
    {
        /// <summary>
        /// Counts sent events whose name matches exactly, so "Click NPC" and "First Click NPC" are
        /// counted apart.
        /// </summary>
        static int Sent(string name) => Analytics.Sent.Count(e => e.name == name);

        [Fact]
        public void TapsOnTheTreeAndTheMushroomPlayTheirReactionsWithoutWalkingArtie()
        {
            using var s = Session.ContinuedIn(0, false);
            var tree = Session.Find("Tree");
            var leaves = Session.Find("Leaves").GetComponent<SpriteRenderer>();
            var cap = Session.Find("Cap").GetComponent<SpriteRenderer>();
            Color green = leaves.color, red = cap.color;
            // Artie's x is kept so the end of the test can show that no tap walked him.
            float x = WorldKit.ArtieX;

            s.Run(WorldKit.Tap(tree), "wait 0.5");
            string shake = tree.GetComponent<Animator>().CurrentState();
            // The state is one of several tap_ animations, picked per tap as the next test shows.
            Assert.StartsWith("tap_", shake);
            Assert.NotEqual(green, leaves.color);
            Assert.Contains("treeRustle", WorldKit.OneShots());
            // A tap during the shake is ignored; once it ends the tree is idle and takes taps again.
            Color shaken = leaves.color;
            s.Run(WorldKit.Tap(tree), "wait 0.7");
            // The second tap came during the shake, so the colour is still the shaken one; 0.7 s
            // later the shake has ended.
            Assert.Equal(shaken, leaves.color);
            Assert.Equal("idle", tree.GetComponent<Animator>().CurrentState());

            s.Run(WorldKit.Tap(Session.Find("Mushroom")), "wait 0.2");
            Assert.Equal("press", Session.Find("Mushroom").GetComponent<Animator>().CurrentState());
            Assert.NotEqual(red, cap.color);
            // After three taps in all, the cap is back to its starting colour and bubbleDie has
            // played.
            s.Run(WorldKit.Tap(Session.Find("Mushroom")), WorldKit.Tap(Session.Find("Mushroom")), "wait 0.2");
            Assert.Equal(red, cap.color);
            Assert.Contains("bubbleDie", WorldKit.OneShots());

            s.Run("wait 1");
            // The final 2 is the precision in decimal places, so Artie stays put to within about
            // 0.005 units.
            Assert.Equal(x, WorldKit.ArtieX, 2);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EveryTreeAnimationCanBePicked()
        {
            using var s = Session.ContinuedIn(0, false);
            var tree = Session.Find("Tree");
            var animator = tree.GetComponent<Animator>();
            var seen = new System.Collections.Generic.HashSet<string>();
            // The test taps up to 30 times and stops once all three states are seen. The 1 s wait
            // lets each shake end, since a tap during one is ignored. If picks were uniform, the
            // chance of missing a given state in 30 taps would be (2/3)^30, about 5 in a million.
            for (int i = 0; i < 30 && seen.Count < 3; i++)
            {
                s.Run(WorldKit.Tap(tree), "wait 0.1");
                seen.Add(animator.CurrentState());
                s.Run("wait 1");
            }
            // The states are sorted first, so the comparison does not depend on the order in which
            // they turned up.
            Assert.Equal(new[] { "tap_drop_leaves", "tap_shake", "tap_shake_big" }, seen.OrderBy(n => n));
        }

        [Fact]
        public void ATapOnADrawnObjectPausesItsAIPlaysAWeightedAnimationAndSendsTheClickEvents()
        {
            // Starts in chapter index 4 with shape 501 saved as drawn, so the dog is there as a
            // drawn object.
            using var s = Session.ContinuedIn(4, false, Session.Drawn(501));
            var image = Session.Find("Dog shapes");
            var dog = Session.Find("DogBody").GetComponent<DogController>();
            Assert.Equal(DogState.Idle, dog.currentState);
            float x = WorldKit.ArtieX;

            s.Run(WorldKit.Tap(image), "wait 0.2");
            Assert.Contains(dog.animator.CurrentState(), new[] { "tap_wiggle", "tap_jump" });
            // The dog's AI is held in Restricted while the tap animation plays, then returns to
            // Idle within a second.
            Assert.Equal(DogState.Restricted, dog.currentState);
            Assert.Contains(WorldKit.OneShots(), c => c.StartsWith("tap_"));
            Assert.Equal(1, Sent("Click Draw Object"));
            Assert.Equal(1, Sent("First Click Draw Object"));

            s.Run("wait 1");
            Assert.Equal(DogState.Idle, dog.currentState);
            s.Run(WorldKit.Tap(image), "wait 1.2");
            Assert.Equal(2, Sent("Click Draw Object"));
            // The first-click event goes out only for the first tap; the second tap adds only to
            // "Click Draw Object".
            Assert.Equal(1, Sent("First Click Draw Object"));
            Assert.Equal(x, WorldKit.ArtieX, 1);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheFarmerSendsItsClickEventsAndIsHappyOnlyOnceItsObjectIsDrawn()
        {
            using var s = Session.ContinuedIn(0, false);
            var farmer = Session.Find("Farmer");
            var npc = farmer.GetComponent<DrawObjectNPC>();
            s.Run(WorldKit.Tap(farmer), "wait 0.2", WorldKit.Tap(farmer), "wait 0.2");
            Assert.Equal(2, Sent("Click NPC"));
            Assert.Equal(1, Sent("First Click NPC"));
            // Every NPC event sent so far records the farmer's object as not drawn.
            Assert.All(Analytics.Sent.Where(e => e.name.EndsWith("NPC")), e => Assert.Equal(false, e.data["Is Object Drawn"]));
            Assert.Equal(DrawObjectNPC.AnimState.negative, npc.currentState);

            // Its object drawn: it celebrated when the object came back, and a tap makes it happy for a while.
            s.Restart();
            // The save is written after the new host is built but before any frame runs, so the
            // loading in the wait below picks it up.
            ES2.Save(new ShapesObjectDataSaveFile { id = 102, shapeDrawn = true }, "Shape102.shape");
            s.Run("wait 6");
            farmer = Session.Find("Farmer");
            npc = farmer.GetComponent<DrawObjectNPC>();
            Assert.Contains("0:celebrate", farmer.GetComponent<Animator>().played);
            Assert.Equal(DrawObjectNPC.AnimState.neutral, npc.currentState);
            s.Run(WorldKit.Tap(farmer), "wait 0.2");
            Assert.Equal(DrawObjectNPC.AnimState.happy, npc.currentState);
            Assert.Equal(0, Sent("First Click NPC"));
            Assert.Equal(true, Analytics.Sent.Single(e => e.name == "Click NPC").data["Is Object Drawn"]);
            s.Run("wait 1.2");
            // The happy state lasts less than 1.2 s before the farmer falls back to neutral.
            Assert.Equal(DrawObjectNPC.AnimState.neutral, npc.currentState);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnalyticsSendFifteenOfAnEventAndNinetyNineInAllThenTheLimitSummaryThenNothing()
        {
            using var s = Session.ContinuedIn(0, false);
            var farmer = Session.Find("Farmer");
            // Of 16 taps, 15 Click NPC events go out and the 16th is dropped by the per-name cap.
            // With the one First Click NPC, that makes 16 counted calls.
            for (int i = 0; i < 16; i++) s.Run(WorldKit.Tap(farmer));
            Assert.Equal(15, Sent("Click NPC"));
            Assert.Equal(1, Sent("First Click NPC"));

            // 16 counted so far; 5 more events of 15 and 8 of another make 99.
            var data = new System.Collections.Generic.Dictionary<string, object> { { "Object Name", "x" } };
            // Five names at 15 each give 75, and 8 more below give 83; with the 16 from the taps,
            // that is 99.
            foreach (var id in new[] { "Start_Drawing_Object", "Finish_Drawing_Object", "Select_Map", "Select_Level_Map", "Click_Draw_Object" })
                for (int i = 0; i < 15; i++) UnityAnalyticsManager.SendEvent(farmer, id, data);
            for (int i = 0; i < 8; i++) UnityAnalyticsManager.SendEvent(farmer, "First_Start_Drawing_Object", data);
            Assert.Equal(99, Analytics.Sent.Count);
            Assert.Equal(0, Sent("Limit 100 Calls Reached"));

            // The 100th call sends the limit summary in place of the event itself; the summary
            // carries 10 data entries.
            UnityAnalyticsManager.SendEvent(farmer, "First_Start_Drawing_Object", data);
            Assert.Equal("Limit 100 Calls Reached", Analytics.Sent.Last().name);
            Assert.Equal(10, Analytics.Sent.Last().data.Count);
            // Once the summary is out, further calls add nothing, so the total stays at 100.
            UnityAnalyticsManager.SendEvent(farmer, "Access_Parental_Area", data);
            Assert.Equal(100, Analytics.Sent.Count);
        }
    }
}
