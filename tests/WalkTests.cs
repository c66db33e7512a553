/*
 * Tests how Artie moves in response to touch commands. Taps and holds set his move state, his
 * rigid-body velocity, the facing animation on animator layer 1, and the DestinationMarker. A
 * clamped chapter stops him at its right limit. A second finger on a button does not replace the
 * first finger's destination.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WalkTests
    {
        static Animator ArtieAnimator => Session.Find("ArtieImage").GetComponent<Animator>();

        [Fact]
        public void TapToTheRightWalksHimThereWithTheCameraAndMarksTheGroundBelow()
        {
            using var s = Session.Continued();
            var motor = ArtieMotorController.instance;
            // His screen x before the walk; since the camera follows him, it must be within 20
            // pixels of this afterwards.
            float screenX = Camera.main.WorldToScreenPoint(motor.transform.position).x;

            s.Run("tap 520 400", "wait 0.3");
            Assert.Equal(ArtieMoveState.Walking, motor.moveState);
            // Negative angular velocity with positive x velocity means he is rolling to the right.
            Assert.True(motor.rb2D.angularVelocity < 0 && motor.rb2D.velocity.x > 0);
            Assert.Equal("artie_walkRight", ArtieAnimator.CurrentState(1));
            var marker = Session.Find("DestinationMarker/Marker");
            Assert.True(marker.activeSelf);
            // The marker is put on the ground, at y 0 to one decimal.
            Assert.Equal(0, marker.transform.position.y, 1);

            s.Run("wait 3");
            Assert.Equal(ArtieMoveState.Idle, motor.moveState);
            // He stops up to 0.5 units short of the marker and never past it.
            Assert.InRange(motor.transform.position.x, marker.transform.position.x - 0.5f, marker.transform.position.x);
            Assert.True(motor.transform.position.x > 8);
            Assert.Equal(screenX, Camera.main.WorldToScreenPoint(motor.transform.position).x, 20f);
            Assert.Equal("artie_idleFeet", ArtieAnimator.CurrentState(1));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void HeldPastAThirdOfASecondHeRunsAtMostAtRunSpeedAndATapBehindTurnsHim()
        {
            using var s = Session.ContinuedIn(1, true);
            var motor = ArtieMotorController.instance;

            // A 0.2 s hold gives exactly the walking speed. A later 0.5 s hold, longer than a
            // third of a second, gives exactly the running speed.
            s.Run("hold 1200 200 0.2");
            Assert.Equal(ArtieMoveState.Walking, motor.moveState);
            Assert.Equal(motor.maxWalkSpeed, motor.rb2D.velocity.x);

            s.Run("hold 1200 200 0.5");
            Assert.Equal(ArtieMoveState.Running, motor.moveState);
            Assert.Equal(motor.maxRunSpeed, motor.rb2D.velocity.x);
            Assert.Equal("artie_runRight", ArtieAnimator.CurrentState(1));

            // A tap behind him while running turns him left and drops him back to walking speed.
            s.Run("tap 100 200", "wait 0.2");
            Assert.Equal(MoveDirection.Left, motor.moveDirection);
            Assert.Equal(ArtieMoveState.Walking, motor.moveState);
            Assert.Equal(-motor.maxWalkSpeed, motor.rb2D.velocity.x);
            Assert.Equal("artie_walkLeft", ArtieAnimator.CurrentState(1));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void InAClampedChapterHeStopsAtTheRightLimitAndATapBesideHimLeavesHimIdle()
        {
            using var s = Session.ContinuedIn(0, true);
            var motor = ArtieMotorController.instance;
            Assert.Equal(ChapterState.ClampedZoneFreeMovement, ChapterManager.instance.currentChapter.currentState);
            float limit = ChapterManager.instance.rightLimit.position.x;

            // Holding at the screen's right edge for 15 s brings him to rest within 0.5 units of
            // rightLimit, with the marker placed exactly on it.
            s.Run("hold 1270 200 15", "wait 0.5");
            Assert.Equal(ArtieMoveState.Idle, motor.moveState);
            Assert.InRange(motor.transform.position.x, limit - 0.5f, limit);
            Assert.Equal(limit, Session.Find("DestinationMarker").transform.position.x);

            float x = motor.transform.position.x;
            // A further tap to the right leaves him where he stopped, and still in chapter id 1.
            s.Run("tap 1270 200", "wait 1");
            Assert.Equal(x, motor.transform.position.x);
            Assert.Equal(1, ChapterManager.instance.currentChapter.id);

            // A point 0.3 world units to his right, turned into whole-pixel screen coordinates by
            // F0, so the tap lands just beside him.
            Vector2 beside = Camera.main.WorldToScreenPoint(motor.transform.position + new Vector3(0.3f, 0));
            s.Run($"tap {beside.x:F0} {beside.y:F0}", "wait 0.5");
            Assert.Equal(ArtieMoveState.Idle, motor.moveState);
            Assert.Equal(x, motor.transform.position.x);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void HeFollowsAFingerHeldOnTheGroundThroughASecondFingersTapOnAButtonAndADragOverOne()
        {
            using var s = Session.ContinuedIn(3, false);
            var marker = Session.Find("DestinationMarker").transform;
            DrawPlay.ClearSounds();

            // Halfway through the hold a second finger taps the pause button: only the first one's
            // release places the marker, under it where it was lifted.
            s.Run("hold 1200 200 3 70 650");
            // The marker lands within 0.5 units of the world x under the first finger's point,
            // 1200.
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(1200, 200)).x, marker.position.x, 0.5);
            // Exactly one touchSound played over the whole hold, even with the second finger's
            // tap.
            Assert.Single(DrawPlay.Sounds, "touchSound");

            // A drag from the ground onto the pause button leads him on to the point under it.
            s.Run("drag 640 650 70 650 1");
            // The marker lands within 1 unit of the world x under the drag's end on the button.
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(70, 650)).x, marker.position.x, 1.0);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }
}
