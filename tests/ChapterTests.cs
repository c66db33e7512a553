/*
 * Checks that chapters stream in as Artie walks between them. Each test starts a session in a
 * saved chapter and drives Artie with scripted holds. It then compares the chapter manager's
 * previous, current and next chapter ids, the chapter scenes that are loaded, and the clips
 * playing on the Music and Ambience objects. Each test ends by requiring that the engine logged no
 * exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ChapterTests
    {
        /// <summary>
        /// Names of loaded scenes that are chapters, sorted by name. They match a Chapters(...)
        /// array only while chapter names sort in the same order as the ids passed.
        /// </summary>
        static List<string> LoadedChapters() => Enumerable.Range(0, SceneManager.sceneCount)
            .Select(i => SceneManager.GetSceneAt(i).name).Where(n => Host.Scenes.Chapters.Contains(n)).OrderBy(n => n).ToList();

        /// <summary>
        /// Chapter ids start at 1: Chapters(2, 3, 4) reads list entries 1, 2 and 3.
        /// </summary>
        static string[] Chapters(params int[] ids) => ids.Select(i => Host.Scenes.Chapters[i - 1]).ToArray();

        /// <summary>
        /// Single throws unless exactly one source on the object is playing, so a second clip still
        /// sounding fails the test.
        /// </summary>
        static string Playing(string name) =>
            Session.Find(name).GetComponents<AudioSource>().Single(a => a.isPlaying).clip.name;

        [Fact]
        public void WalkingOverTheRightEdgeMakesTheNextChapterCurrentWithItsMusic()
        {
            using var s = Session.ContinuedIn(1, true, Session.Drawn(201));
            Assert.Equal("music Start", Playing("Music"));

            // Holds a press at screen point (1200, 200) for 14.5 s, then lets half a second pass.
            s.Run("hold 1200 200 14.5", "wait 0.5");
            var chapters = ChapterManager.instance;
            Assert.True(ArtieMotorController.instance.transform.position.x > 2 * Host.Scenes.Width);
            Assert.Equal(new[] { 2, 3, 4 }, new[] { chapters.previousChapter.id, chapters.currentChapter.id, chapters.nextChapter.id });
            Assert.Equal(chapters.currentChapter.rightLimit, chapters.rightLimit);
            Assert.Equal(Chapters(2, 3, 4), LoadedChapters());
            Assert.Equal("music Sky", Playing("Music"));
            Assert.Equal("ambience Sky", Playing("Ambience"));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void WalkingBackLoadsTheChapterBeforeAndUnloadsTheFarthest()
        {
            using var s = Session.ContinuedIn(2, true);
            Assert.Equal(Chapters(2, 3, 4), LoadedChapters());

            s.Run("hold 100 200 1");
            var seen = new List<List<string>>();
            // Records each new set of loaded chapters over 240 frames. This lets the assertion
            // below check the order: chapter 1 loads before chapter 4 unloads.
            for (int i = 0; i < 240; i++)
            {
                UnityEngine.Engine.Frame();
                var loaded = LoadedChapters();
                if (seen.Count == 0 || !seen[^1].SequenceEqual(loaded)) seen.Add(loaded);
            }
            Assert.Equal(new[] { Chapters(2, 3, 4), Chapters(1, 2, 3, 4), Chapters(1, 2, 3) }, seen.Select(l => l.ToArray()));

            var chapters = ChapterManager.instance;
            Assert.Equal(new[] { 1, 2, 3 }, new[] { chapters.previousChapter.id, chapters.currentChapter.id, chapters.nextChapter.id });
            Assert.Equal(new[] { 1, 2, 3 }, chapters.chapters.Select(c => c.id).OrderBy(i => i));
            Assert.Contains(chapters.chapterConfigs, c => c.id == 4);
            Assert.Equal("music Start", Playing("Music"));
            Assert.Equal("ambience Start", Playing("Ambience"));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }
}
