/*
 * Tests that the ES2 saves drive what the game restores. A restart from the pause menu reloads
 * into the chapter named by the saved GameState. Pausing writes GameState only once shapes 101 and
 * 102 are both saved. Each test starts from Session.Continued, writes saves directly, drives the
 * host with commands, then checks live objects against the save files.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Writes a drawn-shape save under "Shape" + id + ".shape", the same name pattern
        /// Session.ContinuedIn uses; id 301 goes to Shape301.shape.
        /// </summary>
        static void SaveShape(int id) => ES2.Save(new ShapesObjectDataSaveFile { id = id, shapeDrawn = true }, "Shape" + id + ".shape");

        [Fact]
        public void RestartReloadsTheMainSceneWhereTheSavePutsIt()
        {
            using var s = Session.Continued();
            // Chapter 3 is not loaded yet, so its shape and crystal saves are not overwritten on the reload.
            SaveShape(301);
            ES2.Save(new CrystalState { shapeID = 301, collectedCrystal = true }, "Crystal301.crystal");
            // Chapters[1] is the second chapter, whose id is 2 as asserted below: chapter ids
            // count from 1 while the scene list counts from 0.
            ES2.Save(new GameState { currentLevel = Host.Scenes.Chapters[1] }, "GameState.artie");
            s.Run("press PauseButton 2.1", "wait 1", "click RestartButton", "wait 6");
            Assert.Equal(2, ChapterManager.instance.currentChapter.id);
            Assert.False(PauseMenuManager.pauseActive);
            Assert.True(Session.Find("IngamePanel").activeInHierarchy);
            var barn = Session.Find("Barn shapes").GetComponent<ShapesObjectData>();
            Assert.True(barn.alreadyDrawn);
            // The crystal reads as collected because the Crystal301 save carries the barn's shape
            // id 301.
            Assert.True(barn.attachedCrystal.crystalCollected);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PausingSavesTheGameStateOnceBothFirstShapesAreSavedAndTheNextStartContinuesFromIt()
        {
            using var s = Session.Continued();
            SaveShape(101);
            SaveShape(102);
            ArtieAnimationController.instance.hasPencil = true;
            ArtieMotorController.instance.hasUmbrella = true;
            // The pause is what writes GameState here, since the two first shapes are saved.
            s.Run("pause", "resume");
            var saved = ES2.Load<GameState>("GameState.artie");
            Assert.Equal(Host.Scenes.Chapters[0], saved.currentLevel);
            Assert.True(saved.artieHasPencil);
            Assert.True(saved.artieHasUmbrella);
            Assert.Equal(ChapterManager.instance.chapterConfigs.Count, saved.chapterConfigs.Count);
            Assert.Equal(CrossSceneObjectManager.instance.crossSceneObjects.Count, saved.crossSceneObjects.Count);

            // Changing the live flag after the pause leaves the file as it was, so the save is
            // taken at pause time rather than kept in step.
            ArtieMotorController.instance.hasUmbrella = false;
            Assert.True(ES2.Load<GameState>("GameState.artie").artieHasUmbrella);
            // A new host on the same Data folder reads these saves; the restored pencil and
            // umbrella can only come from the file.
            s.Restart();
            s.Run("wait 6");
            Assert.True(ArtieAnimationController.instance.hasPencil);
            Assert.True(ArtieMotorController.instance.hasUmbrella);
            Assert.Equal(1, ChapterManager.instance.currentChapter.id);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PausingBeforeBothFirstShapesAreSavedSavesNothing()
        {
            using var s = Session.Continued();
            SaveShape(101);
            s.Run("pause", "resume");
            // With shape 101 alone saved, the pause writes no GameState file at all.
            Assert.False(ES2.Exists("GameState.artie"));
        }
    }
}
