/*
 * Drives game sessions with text commands such as tap, hold, wait, press and click, then checks
 * how the world reacts: a drawn butterfly following Artie, birds leaving their perches, a flower
 * ducking, and a monster popup. WorldKit turns screen positions and run directions into those
 * command strings and reads Artie's position and the sounds that were played. Each test opens a
 * session with Session.ContinuedIn, runs commands in timed steps and asserts on components between
 * steps. Each test ends by checking that Engine.Exceptions is empty.
 */
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The touches the world tests use.</summary>
    static class WorldKit
    {
        /// <summary>
        /// Rounds the object's screen point from GameHost.ScreenOf to whole pixels; the invariant
        /// culture keeps the command text the same on any machine locale.
        /// </summary>
        public static string Tap(GameObject g)
        {
            var p = GameHost.ScreenOf(g);
            return string.Format(CultureInfo.InvariantCulture, "tap {0:F0} {1:F0}", p.x, p.y);
        }

        /// <summary>Artie runs toward the left or right edge of the screen for the seconds.</summary>
        public static string Run(bool right, float seconds) =>
            string.Format(CultureInfo.InvariantCulture, "hold {0} 150 {1}", right ? 1250 : 30, seconds);

        /// <summary>A tap on the ground at world x: Artie walks there.</summary>
        public static string WalkTo(float x)
        {
            // Projects the world point at height 1 on the z = 0 plane through the main camera,
            // giving the screen pixel to tap.
            var p = Camera.main.WorldToScreenPoint(new Vector3(x, 1, 0));
            return string.Format(CultureInfo.InvariantCulture, "tap {0:F0} {1:F0}", p.x, p.y);
        }

        /// <summary>
        /// Read fresh on each access, so it reflects Artie's position after the most recent Run.
        /// </summary>
        public static float ArtieX => ArtieMotorController.instance.transform.position.x;

        /// <summary>
        /// Merges the one-shot records of every AudioSource on the Ambience object, so a sound
        /// counts whichever source played it.
        /// </summary>
        public static string[] OneShots() =>
            Session.Find("Ambience").GetComponents<AudioSource>().SelectMany(a => a.oneShots).ToArray();
    }

    public class WorldTests
    {
        [Fact]
        public void TheDrawnButterflyFollowsArtie()
        {
            using var s = Session.ContinuedIn(0, true, Session.Drawn(101));
            var butterfly = Session.Find("Butterfly").transform;
            // Taken before any wait, so the later comparison shows the butterfly has moved right.
            float start = butterfly.position.x;
            s.Run("wait 1.5");
            Assert.True(ButterFlyController.instance.canUpdate);
            Assert.Contains("0:tada", Session.Find("Butterfly shapes").GetComponent<Animator>().played);

            // Holds at the right edge for 5 seconds, then waits 3 more seconds before checking
            // positions.
            s.Run(WorldKit.Run(true, 5), "wait 3");
            Assert.True(WorldKit.ArtieX > 20);
            Assert.True(butterfly.position.x > start);
            // The butterfly must stay within 12 world units of Artie on either side.
            Assert.InRange(butterfly.position.x - WorldKit.ArtieX, -12, 12);
            Assert.True(butterfly.position.y > ArtieMotorController.instance.transform.position.y);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BirdsSitOnPerchesOffScreenAndFlyOffWhenArtieComesNear()
        {
            using var s = Session.ContinuedIn(1, true);
            // Into the zoomed drawing zone: the perches of the chapters behind and ahead are off screen now.
            s.Run(WorldKit.Run(true, 4));
            var birds = Session.Find("Birds").GetComponentsInChildren<BirdAI>(true);
            // Only active birds are checked; the others are pooled.
            var sitting = birds.Where(b => b.birdActive).ToList();
            Assert.NotEmpty(sitting);
            foreach (var b in sitting)
            {
                Assert.False(b.birdMoving);
                Assert.Equal(b.birdLocation.transform.position, b.transform.position);
                Assert.Same(b, b.birdLocation.currentlyAssignedBird);
            }

            // Artie runs toward the nearest bird until it flies off.
            var bird = sitting.OrderBy(b => System.Math.Abs(b.transform.position.x - WorldKit.ArtieX)).First();
            var perch = bird.transform.position;
            // toward is +1 when the perch is right of Artie and -1 otherwise, so multiplying a gap
            // by it gives the distance ahead on either side. For example, a perch at 30 with Artie
            // at 22 gives 8, which passes the check that it is more than 5.
            int toward = perch.x > WorldKit.ArtieX ? 1 : -1;
            Assert.True((perch.x - WorldKit.ArtieX) * toward > 5);
            // At most 20 one-second runs, stopping as soon as the bird starts to fly away.
            for (int i = 0; i < 20 && !bird.birdFlyAway; i++) s.Run(WorldKit.Run(toward > 0, 1));
            Assert.True(bird.birdFlyAway);
            // The result may lie from -5 to 9, so Artie may be up to 9 units short of the perch or
            // 5 units past it when the bird leaves.
            Assert.InRange((perch.x - WorldKit.ArtieX) * toward, -5, 5 + 4);
            Assert.Equal("fly", bird.animator.CurrentState());
            Assert.Contains("flyAwaySound", WorldKit.OneShots());
            // He stops there, so no free perch goes off screen for the pooled bird to come back to.
            s.Run(WorldKit.WalkTo(WorldKit.ArtieX + toward));

            // Away from Artie, up and out of sight, then back in the pool.
            float x = bird.transform.position.x, y = bird.transform.position.y;
            s.Run("wait 0.5");
            Assert.True(bird.transform.position.y > y);
            // The bird's x has moved away from Artie: if it is right of him, its x grew.
            Assert.Equal(bird.transform.position.x > WorldKit.ArtieX, bird.transform.position.x > x);
            s.Run("wait 3");
            Assert.False(bird.gameObject.activeSelf);
            Assert.False(bird.birdActive);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AFlowerDucksAsArtiePassesAndRisesBehindHim()
        {
            using var s = Session.ContinuedIn(1, false);
            // The flower nearest Artie must start more than 1.5 units ahead, so it is still
            // upright before he walks past.
            var flower = Object.FindObjectsOfType<FlowerAI>().OrderBy(f => System.Math.Abs(f.transform.position.x - WorldKit.ArtieX)).First().transform;
            Assert.True(flower.position.x > WorldKit.ArtieX + 1.5f);
            s.Run(WorldKit.WalkTo(flower.position.x + 4));
            var scales = new System.Collections.Generic.List<float>();
            // 240 frames of 0.016 seconds sample the flower's height for about 3.84 seconds.
            for (int i = 0; i < 240; i++)
            {
                s.Run("wait 0.016");
                scales.Add(flower.localScale.y);
            }
            // Drops the leading samples at full height, so scales[0] is the first frame of the
            // duck.
            scales = scales.SkipWhile(y => y == 1).ToList();
            // The duck takes a few frames, even the first one, down to flat while Artie is near.
            Assert.InRange(scales[0], 0.01f, 0.99f);
            Assert.Equal(0, scales.Min(), 3);
            Assert.True(System.Math.Abs(WorldKit.ArtieX - flower.position.x) > 1.5f);
            // It springs back past its height, then settles.
            Assert.True(scales.Max() > 1.1f);
            Assert.Equal(1, flower.localScale.y, 3);
            Assert.Contains("flowerOut", WorldKit.OneShots());
            Assert.Contains("flowerIn", WorldKit.OneShots());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheMonsterPopupShowsAfterThirtySecondsShakesTheCameraAndScaresTheCharacters()
        {
            // Level 2 (a chapter-2 drawing saved); the drawn dog waits in chapter 5.
            using var s = Session.ContinuedIn(4, false, Session.Drawn(201, 501));
            var button = Session.Find("MonsterPopupButton");
            var camera = Session.Find("Main Camera").transform;
            var dog = Session.Find("DogBody").GetComponent<DogController>();
            // At 25 seconds the popup is still hidden and the camera is at rest at z = -10.
            s.Run("wait 25");
            Assert.False(button.activeSelf);
            Assert.Equal(-10, camera.position.z);

            float shown = 0;
            // Polls in quarter-second steps for up to 15 seconds; shown counts only the time after
            // the first 25 seconds, so the range accepts an appearance between 27 and 37 seconds.
            for (int i = 0; i < 60 && !button.activeSelf; i++, shown += 0.25f) s.Run("wait 0.25");
            Assert.True(button.activeSelf);
            Assert.InRange(shown, 2, 12);
            Assert.NotEqual(-10, camera.position.z);
            Assert.Contains("monsterPopupSFX", WorldKit.OneShots());
            Assert.Equal(DogState.Restricted, dog.currentState);
            Assert.Equal("bark", dog.animator.CurrentState());

            // The dog returns to Idle within 1.5 seconds, and 4.5 seconds after that the popup is
            // gone.
            s.Run("wait 1.5");
            Assert.Equal(DogState.Idle, dog.currentState);
            s.Run("wait 4.5");
            Assert.False(button.activeSelf);
            Assert.False(MonsterPopupManager.Instance.isPopupVisible);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheMonsterPopupWaitsAnotherThirtySecondsWhenDueWhileThePauseMenuIsOpenAndNeverComesAtLevelOne()
        {
            using (var s = Session.ContinuedIn(0, false, Session.Drawn(201)))
            {
                var button = Session.Find("MonsterPopupButton");
                var farmer = Session.Find("Farmer").GetComponent<Animator>();
                // The pause panel is opened at about 20 seconds and closed 10 seconds later with
                // OpenButton.
                s.Run("wait 20", "press PauseButton 2.1", "wait 0.6");
                Assert.True(Session.Find("PausePanel").activeSelf);
                // Twenty-two seconds after the panel closes, neither the popup nor the farmer's
                // scare has happened; both appear within the next 6 seconds.
                s.Run("wait 10", "click OpenButton", "wait 22");
                Assert.False(button.activeSelf);
                Assert.DoesNotContain("0:scared", farmer.played);
                s.Run("wait 6");
                Assert.True(button.activeSelf);
                Assert.Contains("0:scared", farmer.played);
            }
            // A session without Session.Drawn must show no popup in 40 seconds.
            using (var s = Session.ContinuedIn(0, false))
            {
                s.Run("wait 40");
                Assert.False(Session.Find("MonsterPopupButton").activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}
