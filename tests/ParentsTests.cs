/*
 * Checks the parents area reached from the pause menu. A birth year typed at the age gate opens
 * it, and its pages and links act. A too-recent or short year is refused, and Reset clears the
 * saves. Most tests open the pause menu with a 2.1 s hold first; the reset test seeds its own
 * saves before starting.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ParentsTests
    {
        /// <summary>
        /// Starts a continued session and holds the pause button 2.1 s. The caller disposes the
        /// returned session.
        /// </summary>
        static Session Paused()
        {
            var s = Session.Continued();
            s.Run("press PauseButton 2.1", "wait 1");
            return s;
        }

        static string TextOf(string name) => Session.Find(name).GetComponent<Text>().text;

        [Fact]
        public void ABirthYearOpensTheParentsAreaAndAPageShowsItsTextsUntilItsClose()
        {
            using var s = Paused();
            // Baseline, so only events sent during this test are counted.
            int sent = Analytics.Sent.Count;
            s.Run("click ParentsButton");
            Assert.True(Session.Find("AgeTestPanel").activeSelf);
            s.Run("type AgeInput 1980");
            Assert.True(Session.Find("ParentalPanel").activeSelf);
            Assert.False(Session.Find("AgeTestPanel").activeSelf);
            // A passed gate sends exactly one analytics event.
            Assert.Equal(1, Analytics.Sent.Count - sent);
            Assert.Equal("Access Parental Area", Analytics.Sent[^1].name);

            s.Run("click AboutButton");
            Assert.True(Session.Find("SimpleTextPanel").activeSelf);
            Assert.False(Session.Find("ParentalPanel").activeSelf);
            Assert.Equal("About us", TextOf("HeaderText"));
            Assert.StartsWith("We are a small studio", TextOf("ContentText"));
            // Compared with alpha 1, as set by the three-value Color constructor.
            Assert.Equal(new Color(0.2f, 0.5f, 0.8f), Session.Find("Header").GetComponent<Image>().color);

            s.Run("click TextClose");
            Assert.True(Session.Find("ParentalPanel").activeSelf);
            Assert.False(Session.Find("SimpleTextPanel").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheLinksAndTheEmailOpenTheirUrlsTheRateLinkBehindTheGate()
        {
            using var s = Paused();
            s.Run("click ParentsButton", "type AgeInput 1980");
            string log = s.Run("click ContactButton");
            // Subject and body are percent-encoded in the mail link: spaces as %20, the comma as
            // %2C.
            Assert.Contains("OpenURL: mailto:" + ParentalGateData.ContactEmail + "?subject=A%20question%20about%20the%20game&body=Hello%2C", log);
            Assert.Contains("OpenURL: " + ParentalGateData.merchandiseLink, s.Run("click ShopButton"));

            // The rate link is gated again. The click opens the age panel and no URL; the store
            // link opens only after a valid year, which also returns to the menu.
            log = s.Run("wait 0.3", "click RateButton");
            Assert.DoesNotContain("OpenURL", log);
            Assert.True(Session.Find("AgeTestPanel").activeSelf);
            log = s.Run("type AgeInput 1980");
            Assert.Contains("OpenURL: " + ParentalGateData.GooglePlayLink, log);
            Assert.True(Session.Find("CentralWidgetsPanel").activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ATooRecentOrShortYearReturnsToTheMenuAndOpensNothing()
        {
            using var s = Paused();
            int sent = Analytics.Sent.Count;
            // A year 14 years back from today and a three-digit year are both refused, and neither
            // sends an analytics event.
            foreach (var year in new[] { (DateTime.Today.Year - 14).ToString(), "198" })
            {
                s.Run("click ParentsButton", "type AgeInput " + year);
                Assert.False(Session.Find("ParentalPanel").activeSelf);
                Assert.False(Session.Find("AgeTestPanel").activeSelf);
                Assert.True(Session.Find("CentralWidgetsPanel").activeSelf);
            }
            Assert.Equal(sent, Analytics.Sent.Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ResetDeletesTheSavesKeepsThePurchaseAndStartsAgainInChapterOne()
        {
            using var s = new Session();
            // Seeds flags, a drawn save for every shape, a crystal, a game state in chapter 2 and
            // a build-type file, so the reset can be checked against each kind.
            PlayerPrefs.SetInt("firstTimePauseMenu", 1);
            PlayerPrefs.SetInt("tutorialHintFloor", 1);
            foreach (int id in Host.Scenes.ShapeIds) ES2.Save(new ShapesObjectDataSaveFile { id = id, shapeDrawn = true }, "Shape" + id + ".shape");
            ES2.Save(new CrystalState { shapeID = 201, collectedCrystal = true }, "Crystal201.crystal");
            ES2.Save(new GameState { currentLevel = Host.Scenes.Chapters[1] }, "GameState.artie");
            ES2.Save("", "Freemium_Android_v1.buildtype");
            s.Run("wait 6", "press PauseButton 2.1", "wait 1");
            Assert.Equal(2, ChapterManager.instance.currentChapter.id);

            s.Run("click ParentsButton", "type AgeInput 1980", "click ResetButton");
            Assert.True(Session.Find("ConfirmPanel").activeSelf);
            s.Run("click ConfirmYes", "wait 6");
            // Every shape file, the crystal and the game state must be gone; the file name serves
            // as the assert message.
            foreach (var file in Host.Scenes.ShapeIds.Select(id => "Shape" + id + ".shape").Concat(new[] { "Crystal201.crystal", "GameState.artie" }))
                Assert.False(ES2.Exists(file), file);
            // The build-type file must survive the reset.
            Assert.True(ES2.Exists("Freemium_Android_v1.buildtype"));
            // The floor hint flag must be deleted; firstTimePauseMenu is not checked.
            Assert.False(PlayerPrefs.HasKey("tutorialHintFloor"));
            Assert.Equal(1, ChapterManager.instance.currentChapter.id);
            Assert.True(Session.Find("IngamePanel").activeInHierarchy);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
