/*
 * Checks travel by map in a paid game. Seeded saves decide which chapters count as drawn, and the
 * purchase opens the map. The test then reads which Dest_ buttons are active, and what travelling
 * to one loads and reports.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Travel by map in a paid game.</summary>
    public class MapTests
    {
        [Fact]
        public void PaidGameWithLevelThreeTravelsByMapToChapterOne()
        {
            using var s = Session.ContinuedIn(2, false, Session.Drawn(301));
            Assert.True(Session.Find("ShowMapButton").activeInHierarchy);
            StoreTests.BuyPaid(s);
            s.Run("click SuccessOk", "click OpenButton", "wait 0.5");

            s.Run("click ShowMapButton", "wait 0.8", "click MapClose", "wait 0.5");
            Assert.False(Session.Find("MapPanel").activeSelf);
            // Closing with Escape must shut the map without opening the pause panel in its place.
            s.Run("click ShowMapButton", "wait 0.8", "key Escape", "wait 0.5");
            Assert.False(Session.Find("MapPanel").activeSelf);
            Assert.False(Session.Find("PausePanel").activeInHierarchy);

            s.Run("click ShowMapButton", "wait 0.8");
            Assert.True(Session.Find("MapPanel").activeSelf);
            // Dest_1 to Dest_3 are shown and Dest_4 is hidden: three destinations for this save.
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(1, 4).Select(i => Session.Find("Dest_" + i).activeSelf));
            Assert.True(Session.Find("Dest_1").GetComponent<Button>().interactable);
            Assert.False(Session.Find("MapHint").activeSelf);

            s.Run("click Dest_1", "wait 3");
            Assert.False(Session.Find("MapPanel").activeSelf);
            Assert.Equal(1, ChapterManager.instance.currentChapter.id);
            // After travelling, the loaded scenes other than Main must be exactly the first two
            // chapter scenes, compared sorted by name.
            Assert.Equal(Host.Scenes.Chapters.Take(2), Enumerable.Range(0, SceneManager.sceneCount)
                .Select(i => SceneManager.GetSceneAt(i).name).Where(n => n != Host.Scenes.Main).OrderBy(n => n));
            // Artie stands at the new chapter's marker, to two decimals.
            Assert.Equal(ChapterManager.instance.currentChapter.artieMarker.position.x, ArtieMotorController.instance.transform.position.x, 2);
            Assert.Contains(Analytics.Sent, e => e.name == "Select Map");
            // The level event must name the first chapter scene as the map chosen.
            Assert.Contains(Analytics.Sent, e => e.name == "Select Level Map" && (string)e.data["Map Name"] == Host.Scenes.Chapters[0]);
            Assert.True(PlayerPrefsManager.GetBoolean("mapUsedToTravel"));
            Assert.False(Session.Find("LoadingPanel").activeSelf);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        /// <summary>
        /// Opens the map, records which of Dest_1 to Dest_5 are active, then closes it so the next
        /// step starts from play.
        /// </summary>
        static bool[] Destinations(Session s)
        {
            s.Run("click ShowMapButton", "wait 0.8");
            var shown = Enumerable.Range(1, 5).Select(i => Session.Find("Dest_" + i).activeSelf).ToArray();
            s.Run("click MapClose", "wait 0.5");
            return shown;
        }

        [Fact]
        public void TheMapOffersOneDestinationForEachChapterDrawn()
        {
            // Chapters 1 and 2 drawn; every object of the Farm drawn here: three chapters.
            using var s = DrawPlay.Start(chapter: 2, shapes: Session.Drawn(101, 102, 201));
            // Draws every object of the current chapter, iterating a ToList copy rather than the
            // live collection.
            foreach (var sod in ChapterManager.instance.currentChapter.shapes.ToList()) MachineTests.Draw(s, sod.name);
            StoreTests.BuyPaid(s);
            s.Run("click SuccessOk", "click OpenButton", "wait 0.5");
            // Five flags are read, and the first three must be shown.
            Assert.Equal(new[] { true, true, true, false, false }, Destinations(s));

            // On to the Road, where the car is drawn: four.
            s.Run(WorldKit.Run(true, 12));
            Assert.Equal(4, ChapterManager.instance.currentChapter.id);
            MachineTests.Draw(s, "Car shapes");
            // The fourth destination appears once the car is drawn.
            Assert.Equal(new[] { true, true, true, true, false }, Destinations(s));
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }
}
