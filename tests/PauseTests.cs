/*
 * Checks the hold-to-pause button and the pause menu. It covers how long a press must last, what
 * the back key does at each menu level, the music switch and its saved setting, and the music
 * tracks. Tests drive sessions with scripted presses, clicks and keys, then read panels, static
 * flags and audio sources.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PauseTests
    {
        /// <summary>
        /// True if any audio source on the named object is playing the named clip. Sources without
        /// a clip are skipped.
        /// </summary>
        public static bool Playing(string source, string clip) =>
            Session.Find(source).GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip != null && a.clip.name == clip);

        [Fact]
        public void AFullHoldOpensThePauseMenuAShortOneDoesNotAndTheBackKeyResumes()
        {
            using var s = Session.Continued();
            // A 1 s hold is too short: no pause panel appears.
            s.Run("press PauseButton 1", "wait 1");
            Assert.False(Session.Find("PausePanel").activeSelf);

            // A 2.1 s hold opens the menu, replacing the in-game panel with the central widgets
            // and switching to the pause music.
            s.Run("press PauseButton 2.1", "wait 1");
            Assert.True(PauseMenuManager.pauseActive);
            Assert.False(Session.Find("IngamePanel").activeSelf);
            Assert.True(Session.Find("CentralWidgetsPanel").activeInHierarchy);
            Assert.True(Session.Find("SfxButton").activeInHierarchy);
            Assert.True(Playing("Music", "music Pause"));

            // Escape closes the menu and brings back the start music.
            s.Run("key Escape", "wait 1");
            Assert.False(PauseMenuManager.pauseActive);
            Assert.False(Session.Find("PausePanel").activeSelf);
            Assert.True(Session.Find("IngamePanel").activeSelf);
            Assert.True(Playing("Music", "music Start"));
            Assert.False(Playing("Music", "music Pause"));

            // The back key opens it too.
            s.Run("key Escape", "wait 1");
            Assert.True(Session.Find("PausePanel").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void APressWhileTheMenuIsOpeningDoesNotStartTheHoldAgain()
        {
            using var s = Session.Continued();
            // A 0.2 s press right after the full hold must not reset the border fill, which still
            // reads 1.
            s.Run("press PauseButton 2.1", "press PauseButton 0.2", "wait 1");
            Assert.True(Session.Find("PausePanel").activeSelf);
            Assert.Equal(1f, Session.Find("BorderPauseButton").GetComponent<Image>().fillAmount);
        }

        [Fact]
        public void AFullHoldCutShortByTheMonstersArrivalLeavesThePauseButtonWorking()
        {
            using var s = DrawPlay.Start(chapter: 1, shapes: Session.Drawn(101, 102));
            float x = Session.Find("MonsterTrigger").transform.position.x;
            // Taps 8 units past the monster trigger so Artie walks toward it. The loop then waits
            // in 0.01 s steps, at most 600, until his x reaches 5 units left of the trigger.
            s.Run("tap " + DrawPlay.P(Camera.main.WorldToScreenPoint(new Vector3(x + 8, 1))));
            for (int i = 0; i < 600 && DrawPlay.Artie.x < x - 5; i++) s.Run("wait 0.01");
            // The fill is full just before the bars come down and hide the panel.
            s.Run("press PauseButton 2.1");
            // The hold completes, so the fill reads full.
            Assert.Equal(1f, Session.Find("BorderPauseButton").GetComponent<Image>().fillAmount);
            // After 8 s the pause is not active, and a new full hold still opens the menu.
            s.Run("wait 8");
            Assert.False(PauseMenuManager.pauseActive);
            s.Run("press PauseButton 2.1", "wait 1");
            Assert.True(PauseMenuManager.pauseActive);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheMusicSwitchMutesTheMusicAndStaysOffAfterARestart()
        {
            using var s = Session.Continued();
            s.Run("press PauseButton 2.1", "wait 1", "click MusicButton", "wait 0.5");
            Assert.False(SoundButton.musicActive);
            // The default of 1 passed to GetInt means a missing key would read as on and fail this
            // check.
            Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
            Assert.True(Session.Find("MusicButton/Disabled").activeSelf);
            Assert.False(Session.Find("MusicButton/Enabled").activeSelf);
            Assert.All(Session.Find("Music").GetComponents<AudioSource>(), a => Assert.Equal(0f, a.volume));
            Assert.True(SoundButton.sfxActive);

            // After the restart the switch is still off, and one click turns the music back on
            // with some source audible.
            s.Restart();
            s.Run("wait 6", "press PauseButton 2.1", "wait 1");
            Assert.False(SoundButton.musicActive);
            Assert.True(Session.Find("MusicButton/Disabled").activeSelf);
            s.Run("click MusicButton", "wait 0.5");
            Assert.True(SoundButton.musicActive);
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.volume > 0);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheChapterMusicAskedForAgainAfterATrackWithNoSourceFadesBackIn()
        {
            using var s = Session.Continued();
            // Switches to City, which per the test name has no source, so the start music stops.
            // Asking for Start again must bring it back above volume 0.
            BackgroundMusicController.instance.ChangeAudio(AudioTrackType.City);
            s.Run("wait 1");
            Assert.False(Playing("Music", "music Start"));
            BackgroundMusicController.instance.ChangeAudio(AudioTrackType.Start);
            s.Run("wait 1");
            Assert.Contains(Session.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "music Start" && a.volume > 0);
        }

        [Fact]
        public void TheBackKeyStepsFromAParentsPageToTheParentsAreaThenToTheMenuThenCloses()
        {
            using var s = Session.Continued();
            s.Run("press PauseButton 2.1", "wait 1", "click ParentsButton", "type AgeInput 1980", "click TermsButton");
            // Each Escape steps back one level: from the page to the parents area, then to the
            // menu, then the menu closes and pause ends.
            s.Run("key Escape");
            Assert.True(Session.Find("ParentalPanel").activeSelf);
            Assert.False(Session.Find("SimpleTextPanel").activeSelf);
            s.Run("key Escape");
            Assert.True(Session.Find("CentralWidgetsPanel").activeSelf);
            Assert.True(Session.Find("PausePanel").activeSelf);
            s.Run("key Escape");
            Assert.False(Session.Find("PausePanel").activeSelf);
            Assert.False(PauseMenuManager.pauseActive);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
