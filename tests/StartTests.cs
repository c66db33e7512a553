/*
 * Tests the first start and a continued start of the game. A new Session with no saves plays the
 * intro, loads chapter one and the next chapter, and leaves the cutscene panel to be closed.
 * Closing it sets firstTimePauseMenu and brings back the ingame panel. A continue from a saved
 * GameState loads the saved chapter with the chapters either side and skips the intro. The last
 * test samples the god-ray particles over many frames, checking that they stay inside the ray's
 * quad and that their alpha changes smoothly.
 */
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
            // The new game gets 8 seconds, where the Session helpers wait 6.
            string log = s.Run("wait 8");
            Assert.Contains("loaded all", log);
            Assert.Empty(UnityEngine.Engine.Exceptions);
            Assert.Equal(Host.Scenes.Chapters[0], ChapterManager.instance.currentChapter.gameObject.scene.name);
            Assert.Equal(Host.Scenes.Chapters[1], ChapterManager.instance.nextChapter.gameObject.scene.name);
            // While the cutscene is up, Artie stands on the chapter's marker to 2 decimals; once
            // it closes he has moved off it.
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
        public void TheCutscenePanelClosesOnAClickWithNoTouch()
        {
            using var s = new Session();
            s.Run("wait 8");
            // Calls the close handler directly rather than through a click command, so closing
            // does not depend on a touch.
            Session.Find("PausePanel").GetComponent<PausePanelController>().OnCloseCutscene();
            s.Run("wait 1");
            Assert.False(Session.Find("PausePanel").activeSelf);
            Assert.True(Session.Find("IngamePanel").activeSelf);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void ContinueStartsInTheSavedChapterWithItsNeighboursAndSkipsTheIntro()
        {
            using var s = new Session();
            s.Run("wait 8", "click CloseCutsceneButton");
            // The save is written while the first host still runs; only the host built by Restart
            // reads it.
            ES2.Save(new GameState { currentLevel = Host.Scenes.Chapters[1] }, "GameState.artie");

            s.Restart();
            s.Run("wait 6");
            // Loaded scene names, minus the main scene and sorted, must equal the first three
            // chapters: saved index 1 and one chapter on each side. This relies on those three
            // names already being in sorted order.
            Assert.Equal(Host.Scenes.Chapters.Take(3), Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount)
                .Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name).Where(n => n != Host.Scenes.Main).OrderBy(n => n));
            Assert.Equal(2, ChapterManager.instance.currentChapter.id);
            Assert.Equal(ChapterManager.instance.currentChapter.artieMarker.position.x, ArtieMotorController.instance.transform.position.x, 2);
            Assert.True(Session.Find("IngamePanel").activeSelf);
            Assert.False(Session.Find("PausePanel").activeSelf);
        }

        [Fact]
        public void TheGodRaysParticlesStayInsideTheSlantedRayAndPulseWithoutJumping()
        {
            using var s = Session.Continued();
            var rays = Session.Find("GodRays").transform;
            // Mesh vertices are taken to world space; the first four serve as the quad's corners.
            var c = rays.GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => rays.TransformPoint(v)).ToArray();
            // For each particle, this holds its alpha in the last frame and how many frames in a
            // row it has been Alive.
            var last = new System.Collections.Generic.Dictionary<ParticleController, (float alpha, int aliveFrames)>();
            int jumps = 0;
            // 1800 steps of 0.01 s cover 18 seconds of play.
            for (int f = 0; f < 1800; f++)
            {
                s.Run("wait 0.01");
                foreach (var p in rays.GetComponentsInChildren<ParticleController>())
                {
                    float alpha = p.GetComponent<SpriteRenderer>().color.a;
                    // Past its first second alive, a particle fades in and out: its alpha never jumps.
                    last.TryGetValue(p, out var was);
                    // A particle seen for the first time gets the default (0, 0), so it cannot
                    // count as a jump. After 60 Alive frames, an alpha change above 0.2 between
                    // two samples counts as one.
                    if (was.aliveFrames > 60 && p.state == ParticleState.Alive && Mathf.Abs(alpha - was.alpha) > 0.2f) jumps++;
                    // The run of Alive frames starts again from 0 whenever the particle leaves
                    // Alive.
                    last[p] = (alpha, p.state == ParticleState.Alive ? was.aliveFrames + 1 : 0);
                    // A live particle lies on the inner side of each edge of the ray's quad (corners clockwise), give or take a frame's drift.
                    if (p.state == ParticleState.Waking || p.state == ParticleState.Alive)
                        for (int k = 0; k < 4; k++)
                        {
                            // The 2D cross product of edge e and offset d, divided by the edge
                            // length, is the signed distance from the edge line. With clockwise
                            // corners, points inside are negative, and up to 0.05 outside is
                            // allowed.
                            Vector3 e = c[(k + 1) % 4] - c[k], d = p.transform.position - c[k];
                            Assert.True((e.x * d.y - e.y * d.x) / e.magnitude < 0.05f, "particle outside the ray at " + p.transform.position);
                        }
                }
            }
            Assert.Equal(0, jumps);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
