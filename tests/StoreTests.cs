/*
 * Tests buying the full game. BuyButton opens an age check whose year is typed into AgeInput2.
 * StandInStore declines purchases unless PayForTests(true) is set. A paid purchase writes the flag
 * file, hides PayButton and the in-world wall, and keeps them hidden after a restart; an unpaid
 * one shows the price and the fail panel. The age tests show which typed years let a purchase
 * start.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>Buying the full game: the paywall panel, its age check, the stand-in store, the in-world paywall.</summary>
    public class StoreTests
    {
        /// <summary>
        /// ES2 file name whose existence marks the game as bought, checked with ES2.Exists.
        /// </summary>
        const string Flag = "Freemium_Android_v1.buildtype";

        /// <summary>Buys the game from the pause menu with the stand-in store switched to pay, and returns to play.</summary>
        internal static string BuyPaid(Session s)
        {
            // The finally block switches paying off again even if a command fails its assertion,
            // so later tests keep a store that declines.
            StandInStore.PayForTests(true);
            try
            {
                // Returns the log of the whole purchase; 1980 is a year the age check accepts.
                return s.Run("press PauseButton 2.1", "wait 1", "click PayButton", "click BuyButton", "type AgeInput2 1980", "wait 0.2");
            }
            finally { StandInStore.PayForTests(false); }
        }

        /// <summary>
        /// The bubble counts as shown while its animator's "active" bool is set.
        /// </summary>
        static bool BubbleShown() => Session.Find("BubblePaywall").GetComponent<Animator>().GetBool("active");

        [Fact]
        public void UnpaidPurchaseFromTheMapButtonShowsThePriceAndTheFailPanel()
        {
            // With shape 301 saved as drawn, the map button opens the paywall instead of the map
            // panel.
            using var s = Session.ContinuedIn(0, false, Session.Drawn(301));
            s.Run("click ShowMapButton", "wait 0.5");
            Assert.True(Session.Find("PaywallRoot").activeSelf);
            Assert.False(Session.Find("MapPanel").activeSelf);
            Assert.EndsWith(" $2.99", Session.Find("BuyText").GetComponent<UnityEngine.UI.Text>().text);

            // Restore fails on this platform. The buy attempt then passes the age check, and the
            // store declines it with PaymentDeclined.
            string log = s.Run("click RestoreButton", "click BuyButton", "type AgeInput2 1980", "wait 0.2");
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log);
            Assert.Contains("Purchasing product asychronously: 'unlock_full_game_v1'", log);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'unlock_full_game_v1', PurchaseFailureReason: PaymentDeclined", log);
            Assert.True(Session.Find("FailPanel").activeSelf);
            Assert.False(Session.Find("AgePopup").activeSelf);
            Assert.False(ES2.Exists(Flag));

            s.Run("click FailOk", "click PaywallClose");
            Assert.False(Session.Find("PaywallRoot").activeSelf);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }

        [Fact]
        public void PaidPurchaseUnlocksTheWallThatBumpedArtieAndStaysAfterARestart()
        {
            // PaywallChapter is a 0-based scene index, so the chapter's id is PaywallChapter + 1,
            // as checked below.
            using var s = Session.ContinuedIn(Host.Scenes.PaywallChapter, false);
            var wall = Session.Find("Paywall");
            Assert.True(wall.activeSelf);
            // Holding at the right of the screen for 8 s drives Artie into the wall. He bumps and
            // ends 1.5 to 4 units short of it.
            s.Run("hold 1200 200 8");
            float x = ArtieMotorController.instance.transform.position.x;
            Assert.True(BubbleShown());
            Assert.Contains("0:artie_wallBump", Session.Find("ArtieImage").GetComponent<Animator>().played);
            Assert.InRange(x, wall.transform.position.x - 4, wall.transform.position.x - 1.5f);
            s.Run("wait 1");
            // A second later he has settled at GroundY + 1 to 2 decimals.
            Assert.Equal(Host.Scenes.GroundY + 1, ArtieMotorController.instance.transform.position.y, 2);
            Assert.Equal(Host.Scenes.PaywallChapter + 1, ChapterManager.instance.currentChapter.id);

            string log = BuyPaid(s);
            Assert.Contains("ProcessPurchase: PASS. Product: 'unlock_full_game_v1'", log);
            Assert.True(ES2.Exists(Flag));
            Assert.True(Session.Find("SuccessPanel").activeSelf);
            Assert.False(Session.Find("PayButton").activeSelf);
            Assert.False(wall.activeSelf);
            Assert.False(BubbleShown());
            s.Run("click SuccessOk");
            Assert.False(Session.Find("PaywallRoot").activeSelf);
            Assert.True(Session.Find("CentralWidgetsPanel").activeSelf);
            Assert.Empty(UnityEngine.Engine.Exceptions);

            // The new host finds the flag file, so the wall and PayButton stay hidden.
            s.Restart();
            s.Run("wait 6");
            Assert.False(Session.Find("Paywall").activeSelf);
            s.Run("press PauseButton 2.1", "wait 1");
            Assert.False(Session.Find("PayButton").activeSelf);
        }

        [Fact]
        public void AgeCheckRefusesAShortOrTooRecentYearAndBuysNothing()
        {
            using var s = Session.ContinuedIn(0, false);
            // The age limit is measured from today's year, so the years typed below shift from one
            // year to the next.
            int year = DateTime.Today.Year;
            s.Run("press PauseButton 2.1", "wait 1", "click PayButton", "click BuyButton");
            // A three-digit year is refused: the popup closes, the field is cleared and nothing is
            // bought.
            string log = s.Run("type AgeInput2 198", "wait 0.2");
            Assert.False(Session.Find("AgePopup").activeSelf);
            Assert.Equal("", Session.Find("AgeInput2").GetComponent<UnityEngine.UI.InputField>().text);
            s.Run("click BuyButton");
            // A year 14 before the current one is refused, and 15 before is accepted; in a year Y,
            // Y - 15 starts a purchase.
            log += s.Run("type AgeInput2 " + (year - 14), "wait 0.2");
            Assert.False(Session.Find("AgePopup").activeSelf);
            Assert.DoesNotContain("Purchasing product", log);
            Assert.False(Session.Find("FailPanel").activeSelf);

            s.Run("click BuyButton");
            log = s.Run("type AgeInput2 " + (year - 15), "wait 0.2");
            Assert.Contains("Purchasing product", log);
            // The accepted year reaches the store, which declines because paying was never
            // switched on, so the fail panel shows.
            Assert.True(Session.Find("FailPanel").activeSelf);

            s.Run("click FailOk", "click PaywallClose");
            Assert.True(Session.Find("CentralWidgetsPanel").activeSelf);
            // Nothing was bought, so PayButton is still offered.
            Assert.True(Session.Find("PayButton").activeSelf);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }
}
