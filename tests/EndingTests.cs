/*
 * Drives chapter 8 through the whole ending in one scripted session, after buying the game. Artie
 * walks to the door, the helicopter is drawn from the pilot's bubble and the laser is drawn from
 * the butterfly's bubble, then the finale is checked. Each stage starts from the state the one
 * before it left, so the asserts must run in this order on the same session. The helpers read live
 * scene objects, found by name, at the moment they are called.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The ending in the last chapter, behind the paywall: the door, the pilot's helicopter, the flight, the laser, the finale.</summary>
    public class EndingTests
    {
        /// <summary>
        /// Looked up again on every read, so each assert sees the FinalScene animator as it is at
        /// that moment.
        /// </summary>
        static Animator FinalScene => Session.Find("FinalScene").GetComponent<Animator>();
        /// <summary>
        /// A bubble counts as asking while its animator's "active" flag is set.
        /// </summary>
        static bool Asking(string bubble) => Session.Find(bubble).GetComponent<Animator>().GetBool("active");

        [Fact]
        public void TheDoorLeadsToTheHelicopterDrawnForThePilotAndTheLaserDrawnInFlightPlaysTheFinaleLeftEarlyItAsksAgain()
        {
            using var s = DrawPlay.Start(chapter: 8);
            // The ending sits behind the paywall, so the game is bought before the Open button
            // leads on.
            StoreTests.BuyPaid(s);
            s.Run("click SuccessOk", "click OpenButton");
            var door = Session.Find("CityBlockDoor");
            // The walk aims 6 units past the door, yet the assert expects Artie held at the door's
            // x, to two decimals.
            DrawPlay.WalkTo(s, door.transform.position.x + 6);
            Assert.Equal(door.transform.position.x, DrawPlay.Artie.x, 2);
            s.Run("wait 3.5");
            Assert.Equal("CityBlockDoorClose", door.GetComponent<Animator>().CurrentState());
            Assert.False(Session.Find("Artie").activeSelf);
            Assert.False(GameSceneManager.instance.monsterPopup.activeSelf);
            Assert.Equal(ChapterState.PlayingCutScene, ChapterManager.instance.currentChapter.currentState);
            Assert.True(Asking("PilotBubble"));

            var block = Session.Find("CityBlock0").transform;
            float home = block.position.x;
            DrawPlay.Tap(s, "PilotBubble");
            DrawPlay.DrawOutline(s, Session.Find("Helicopter shapes").GetComponent<ShapesObjectData>());
            s.Run("wait 0.5", "click FinishButton", "wait 2");
            Assert.False(Session.Find("EndPilot").activeSelf);
            Assert.Equal("Helicopter", FinalScene.CurrentState());
            // Once the helicopter flies, the city block must have scrolled more than 5 units left
            // of its starting x.
            Assert.True(block.position.x < home - 5);
            Assert.True(MountainScroller.instance.running);

            // The monster's run pauses the flight; 3 s later the butterfly asks for the laser.
            s.Run("wait 6");
            Assert.Equal(0, FinalScene.speed);
            Assert.True(Asking("ButterflyBubble"));
            DrawPlay.Tap(s, "ButterflyBubble");
            // Leaving without drawing restarts the flight at speed 1. After 1.5 s more it stops
            // again and the bubble asks anew.
            s.Run("click ExitButton", "wait 0.5");
            Assert.Equal(1, FinalScene.speed);
            s.Run("wait 1.5");
            Assert.Equal(0, FinalScene.speed);
            Assert.True(Asking("ButterflyBubble"));

            DrawPlay.Tap(s, "ButterflyBubble");
            DrawPlay.DrawOutline(s, Session.Find("Laser shapes").GetComponent<ShapesObjectData>());
            s.Run("wait 0.5", "click FinishButton", "wait 1");
            Assert.Equal("Ending", FinalScene.CurrentState());
            s.Run("wait 12");
            Assert.Equal("EndingHeliDescend", FinalScene.CurrentState());
            // By the descent the block is back at exactly its starting x.
            Assert.Equal(home, block.position.x);
            Assert.Equal("celebrate", Session.Find("Crowd").GetComponent<Animator>().CurrentState());
            // Each firework goes off, dies down and goes off again: more bursts than there are fireworks.
            var fireworks = Session.Find("Fireworks").GetComponentsInChildren<ParticleSystem>();
            Assert.True(fireworks.Count(p => p.isPlaying) >= 2);
            // Samples every 0.1 s for 10 s and counts each system that is playing now but was not
            // at the previous sample. More starts than there are systems means at least one
            // restarted.
            int started = 0;
            for (int i = 0; i < 100; i++)
            {
                var was = fireworks.Select(p => p.isPlaying).ToArray();
                s.Run("wait 0.1");
                started += fireworks.Where((p, j) => p.isPlaying && !was[j]).Count();
            }
            Assert.True(started > fireworks.Length);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music Finale");
            Assert.Empty(Engine.Exceptions);
        }
    }
}
