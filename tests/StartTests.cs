using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewGameLoadsChapterOnePlaysTheIntroAndClosesTheCutscenePanel()
        {
            using var s = new Session();
            string log = s.Run("wait 8");
            Assert.Contains("loaded all", log);
            Assert.Empty(UnityEngine.Engine.Exceptions);
            Assert.Equal(Host.Scenes.Chapters[0], ChapterManager.instance.currentChapter.gameObject.scene.name);
            Assert.Equal(Host.Scenes.Chapters[1], ChapterManager.instance.nextChapter.gameObject.scene.name);
            Assert.Equal(ChapterManager.instance.currentChapter.artieMarker.position.x, ArtieMotorController.instance.transform.position.x, 2);
            Assert.False(Session.Find("LoadingPanel").activeSelf);
            Assert.True(InitialCutscene.finished);
            Assert.True(Session.Find("CloseCutsceneButton").activeInHierarchy);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music Start");

            s.Run("click CloseCutsceneButton", "wait 1");
            Assert.True(PlayerPrefsManager.GetBoolean("firstTimePauseMenu"));
            Assert.False(Session.Find("PausePanel").activeSelf);
            Assert.True(Session.Find("IngamePanel").activeSelf);
            Assert.NotEqual(ChapterManager.instance.currentChapter.artieMarker.position.x, ArtieMotorController.instance.transform.position.x, 1);
        }

        [Fact]
        public void ContinueStartsInTheSavedChapterWithItsNeighboursAndSkipsTheIntro()
        {
            using var s = new Session();
            s.Run("wait 8", "click CloseCutsceneButton");
            ES2.Save(new GameState { currentLevel = Host.Scenes.Chapters[1] }, "GameState.artie");

            s.Restart();
            s.Run("wait 6");
            Assert.Equal(Host.Scenes.Chapters.Take(3), Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount)
                .Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name).Where(n => n != Host.Scenes.Main).OrderBy(n => n));
            Assert.Equal(2, ChapterManager.instance.currentChapter.id);
            Assert.Equal(ChapterManager.instance.currentChapter.artieMarker.position.x, ArtieMotorController.instance.transform.position.x, 2);
            Assert.True(Session.Find("IngamePanel").activeSelf);
            Assert.False(Session.Find("PausePanel").activeSelf);
        }
    }
}
