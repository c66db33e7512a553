/*
 * Tests the Meadow's cut scene and the tractor ride. Artie is walked into their triggers, and the
 * assertions read the cut-scene bars, his move state, the camera's follow target, the music and
 * animator history during and after each scene. CutScenePlay lets other tests get past the
 * monster's arrival.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Plays through the Meadow's cut scene, for tests that walk on past it.</summary>
    static class CutScenePlay
    {
        /// <summary>Walks Artie into the monster's arrival in the Meadow and waits until it is over.</summary>
        public static void PastArrival(Session s)
        {
            // Aims three units past the trigger, where the cut scene holds him. The 6.5 s wait is
            // longer than the 6 s after which the test below finds the scene over.
            DrawPlay.WalkTo(s, Session.Find("MonsterTrigger").transform.position.x + 3);
            s.Run("wait 6.5");
        }
    }

    public class CutSceneTests
    {
        static CutSceneController Bars => CutSceneController.instance;
        static ArtieMotorController Motor => ArtieMotorController.instance;

        [Fact]
        public void WalkingInWithTheButterflyTheMonsterArrivesTakesItAwayAndTheTreeIsOffered()
        {
            // Chapter index 1 is chapter 2. Shapes 101 and 102 are saved drawn, so the butterfly
            // comes along.
            using var s = DrawPlay.Start(chapter: 1, shapes: Session.Drawn(101, 102));
            float x = Session.Find("MonsterTrigger").transform.position.x;
            DrawPlay.WalkTo(s, x + 3);
            // Held at the trigger under the bars; a tap does not walk him; the butterfly flies to the clip's mark.
            s.Run("tap " + DrawPlay.P(Camera.main.WorldToScreenPoint(new Vector3(x + 8, 1))), "wait 1");
            Assert.Equal(x, DrawPlay.Artie.x, 2);
            Assert.Equal(ArtieMoveState.Restricted, Motor.moveState);
            Assert.True(Bars.barsOut);
            Assert.True(ArtieAnimationController.instance.controlledByCutScene);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music MonsterIntro");
            Assert.InRange(Vector3.Distance(ButterFlyController.instance.transform.position, Session.Find("ButterflyTarget").transform.position), 0, 2);

            // Five seconds later the butterfly instance is gone, the house is shown and control is
            // back with Artie.
            s.Run("wait 5");
            Assert.Null(ButterFlyController.instance);
            Assert.True(Session.Find("MainHouse").activeSelf);
            Assert.True(MonsterPopupManager.Instance.monsterAlreadyAppeared);
            Assert.False(Bars.barsOut);
            Assert.False(ArtieAnimationController.instance.controlledByCutScene);
            Assert.Equal(ArtieMoveState.Idle, Motor.moveState);
            // Keeps only Artie's upper-body states on layer 0, with the prefix cut, in the order
            // they played.
            Assert.Equal(new[] { "curiousL", "cowerL", "panicR", "disbeliefR" }, Session.Find("ArtieImage").GetComponent<Animator>().played
                .Where(p => p.StartsWith("0:artie_upperbody_")).Select(p => p.Substring("0:artie_upperbody_".Length)));

            DrawPlay.WalkToObject(s, "Tree shapes");
            Assert.Contains("on=active", GameHost.Show("BubbleDraw"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheDrawnTractorRidesOnceItsCrystalIsCollectedAndANewStartKeepsItDrawn()
        {
            // Chapter index 5 is chapter 6, whose map piece is Piece601.
            using var s = DrawPlay.Start(chapter: 5);
            var sod = DrawPlay.WalkToObject(s, "Tractor shapes");
            DrawPlay.TapBubble(s, sod);
            DrawPlay.DrawOutline(s, sod);
            // Finishes customising at once, with no swipes, then gives the cut scene 0.6 s to
            // begin.
            s.Run("wait 1", "click FinishButton", "wait 0.6");
            // The tractor takes the camera and Artie; the ride waits for the crystal.
            var cc = ChapterManager.instance.currentChapter;
            Assert.Equal(ChapterState.PlayingCutScene, cc.currentState);
            Assert.Equal("TractorCamera", ArtieCameraController.instance.followTransform.name);
            Assert.False(Session.Find("TractorFarmer").activeSelf);
            Assert.False(Motor.artie.gameObject.activeSelf);
            Assert.False(Bars.barsOut);

            // 2.5 s later the crystal piece is shown, tractor mode is on, the bars are out and
            // layer 1 of the tractor's animator is driving.
            s.Run("wait 2.5");
            Assert.True(Session.Find("Piece601").activeSelf);
            Assert.True(Motor.setTractorMode);
            Assert.True(Bars.barsOut);
            Assert.Equal("TractorDrive", sod.GetComponent<Animator>().CurrentState(1));

            // Four seconds more ends the ride: Artie stands at TractorEnd and free movement is
            // back.
            s.Run("wait 4");
            Assert.Equal(Session.Find("TractorEnd").transform.position.x, DrawPlay.Artie.x, 2);
            Assert.Equal(ChapterState.StandardFreeMovement, cc.currentState);
            Assert.True(Motor.artie.gameObject.activeSelf);
            Assert.False(Bars.barsOut);
            Assert.True(Session.Find("SheepOn").activeSelf);
            Assert.False(Session.Find("SheepOff").activeSelf);
            // A 5-unit walk back shows the ride left him free to move.
            float x = DrawPlay.Artie.x - 5;
            DrawPlay.WalkTo(s, x);
            Assert.Equal(x, DrawPlay.Artie.x, 0);

            // After a restart the tractor is still drawn, its crystal is collected, and Artie
            // starts idle.
            s.Restart();
            s.Run("wait 6");
            sod = Session.Find("Tractor shapes").GetComponent<ShapesObjectData>();
            Assert.True(sod.alreadyDrawn);
            Assert.True(sod.attachedCrystal.crystalCollected);
            Assert.True(Session.Find("Piece601").activeSelf);
            Assert.Equal(ArtieMoveState.Idle, Motor.moveState);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
