using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rain chapter (06): the rain zone and the umbrella, the stop point before it, the startled sheep.</summary>
    public class RainTests
    {
        static Animator ArtieAnimator => Session.Find("ArtieImage").GetComponent<Animator>();
        static float X(string name) => Session.Find(name).transform.position.x;

        [Fact]
        public void WithoutAnUmbrellaArtieReactsToTheRainDrawsOneAndKeepsItAcrossARestart()
        {
            // Both chapter-1 objects drawn: the pause saves the game.
            using var s = DrawPlay.Start(chapter: 5, shapes: Session.Drawn(101, 102));
            var amc = ArtieMotorController.instance;
            DrawPlay.WalkTo(s, X("Rain Zone") - 8);
            Assert.True(amc.inUmbrellaZone);
            Assert.False(amc.hasUmbrella);
            Assert.Equal("artie_rainR", ArtieAnimator.CurrentState(2));
            Assert.Equal(1, ArtieAnimator.GetLayerWeight(2));

            // Drawn here, short of the stop point: it is passed and does not stop him. The celebration
            // turns the rain reaction off.
            var sod = Session.Find("Umbrella shapes").GetComponent<ShapesObjectData>();
            DrawPlay.TapBubble(s, sod);
            DrawPlay.DrawOutline(s, sod);
            s.Run("click FinishButton", "wait 0.5");
            Assert.True(ArtieAnimationController.instance.isCelebratingDrawing);
            Assert.Equal(0, ArtieAnimator.GetLayerWeight(2));
            s.Run("wait 3.5");
            Assert.True(amc.hasUmbrella);
            Assert.Equal("artie_idleUmbrellaR", ArtieAnimator.CurrentState());
            Assert.Equal("artie_monsterReact", ArtieAnimator.CurrentState(2));
            Assert.Equal(amc.umbrellaHandPosistion.position + new Vector3(0, 1.5f), sod.transform.position);

            // Out of the zone it is parked; back in, he walks under it, the cloud over him.
            DrawPlay.WalkTo(s, X("Rain Zone") + 18);
            Assert.Equal(X("Rain Zone") + 18, DrawPlay.Artie.x, 0);
            Assert.True(Session.Find("ArtieWaitHelper").GetComponent<ArtieWaitHelper>().fired);
            Assert.False(amc.inUmbrellaZone);
            Assert.Equal(amc.umbrellaHandPosistion.position.y + 1000, sod.transform.position.y, 1);
            s.Run(WorldKit.WalkTo(X("Rain Zone")), "wait 4");
            Assert.Equal("artie_walkUmbrellaL", ArtieAnimator.CurrentState());
            DrawPlay.WalkTo(s, X("Rain Zone"));
            Assert.Equal(DrawPlay.Artie.x, X("RainCloud"), 1);
            Assert.Equal(amc.umbrellaHandPosistion.position + new Vector3(0, 1.5f), sod.transform.position);
            s.Run("pause", "resume");
            Assert.True(ES2.Load<GameState>("GameState.artie").artieHasUmbrella);

            // After a new start he has it; with the tractor drawn too, the celebration of a redraw under it
            // ends with the pencil put away.
            ES2.Save(new ShapesObjectDataSaveFile { id = 601, shapeDrawn = true, reDrawable = true }, "Shape601.shape");
            s.Restart();
            s.Run("wait 6");
            Assert.True(ArtieMotorController.instance.hasUmbrella);
            DrawPlay.WalkTo(s, X("Rain Zone") + 4);
            Assert.True(ArtieAnimationController.instance.pencilOut);
            DrawPlay.Tap(s, "BubbleRedraw");
            DrawPlay.DrawOutline(s, sod = Session.Find("Umbrella shapes").GetComponent<ShapesObjectData>());
            s.Run("click FinishButton", "wait 3");
            Assert.Contains("0:artie_celebrateHoldRDrawingEnd", ArtieAnimator.played);
            Assert.False(ArtieAnimationController.instance.pencilOut);
            Assert.Equal("artie_idleUmbrellaR", ArtieAnimator.CurrentState());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheStopPointHoldsArtieOnceStaysFiredAfterARestartAndAGameResetClearsIt()
        {
            using var s = DrawPlay.Start(pencil: false, chapter: 5);
            float point = X("ArtieWaitHelper");
            DrawPlay.WalkTo(s, point + 6);
            Assert.Equal(point, DrawPlay.Artie.x, 2);
            Assert.True(ES2.Exists("awh601.awh"));
            DrawPlay.WalkTo(s, point + 6);
            Assert.Equal(point + 6, DrawPlay.Artie.x, 0);

            s.Restart();
            s.Run("wait 6");
            DrawPlay.WalkTo(s, point + 6);
            Assert.Equal(point + 6, DrawPlay.Artie.x, 0);

            s.Run("press PauseButton 2.1", "wait 1", "click ParentsButton", "type AgeInput 1980", "click ResetButton", "click ConfirmYes", "wait 6");
            Assert.False(ES2.Exists("awh601.awh"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheSheepStartlesArtieComingFromAfarAndStaysOffWhenHeStartsCloseToIt()
        {
            // From the Park, more than one and a half screens to its left: it grazes and stops him.
            using var s = DrawPlay.Start(pencil: false, chapter: 4, shapes: Session.Drawn(101, 102));
            var sheep = Session.Find("Sheep").GetComponent<Animator>();
            float stop = X("ArtieWaitHelperSheep");
            Assert.Equal("grazing", sheep.CurrentState());
            s.Run(WorldKit.Run(true, 30));
            DrawPlay.WalkTo(s, stop + 2);
            Assert.Equal(stop, DrawPlay.Artie.x, 2);
            Assert.Equal("surprised", sheep.CurrentState());
            Assert.Contains("sheep2", DrawPlay.Sounds);
            s.Run("wait 1");
            Assert.Equal("run", sheep.CurrentState());

            // A new start next to it, from the save the pause made here.
            s.Run("pause", "resume");
            s.Restart();
            s.Run("wait 6");
            sheep = Session.Find("Sheep").GetComponent<Animator>();
            Assert.Equal("idle_Off", sheep.CurrentState());
            DrawPlay.WalkTo(s, stop - 10);
            DrawPlay.WalkTo(s, stop + 2);
            Assert.Equal(stop + 2, DrawPlay.Artie.x, 0);
            Assert.DoesNotContain("0:surprised", sheep.played);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
