/*
 * Checks the language picker in the pause menu. Picking Spanish reloads the scene with Spanish
 * texts, and after a restart the choice is still in force.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LanguageTests
    {
        static string TextOf(string name) => Session.Find(name).GetComponent<Text>().text;

        /// <summary>
        /// Holds the pause button 2.1 s, opens the pay screen and returns its purchase text, so the
        /// localized string can be compared before and after the restart.
        /// </summary>
        static string BuyText(Session s)
        {
            s.Run("press PauseButton 2.1", "wait 1", "click PayButton");
            return TextOf("BuyText");
        }

        [Fact]
        public void PickingSpanishReloadsTheSceneInSpanishAndKeepsItAfterARestart()
        {
            using var s = Session.Continued();
            s.Run("press PauseButton 2.1", "wait 1");
            Assert.Equal("English", TextOf("LanguageButton_1/Name"));
            Assert.Equal("Español", TextOf("LanguageButton_2/Name"));
            s.Run("click LanguageSelector", "wait 0.5");
            Assert.True(Session.Find("LanguageSelector").GetComponent<Animator>().GetBool("open"));
            foreach (var b in Session.Find("LanguageSelector").GetComponent<UISelectLanguage>().languageButtons)
                Assert.InRange(Host.GameHost.ScreenOf(b.gameObject).y, 20, 700);
            Assert.False(Session.Find("LanguageSelector/Icon").activeSelf);

            // Two buttons are clicked in one run, and the asserts below expect Spanish ("es") to
            // be in force after the 5 s wait.
            s.Run("click LanguageButton_2", "click LanguageButton_3", "wait 5");
            Assert.Equal("es", I2.Loc.LocalizationManager.CurrentLanguageCode);
            Assert.Equal(-1, PlayerPrefs.GetInt("rateApp"));
            Assert.Equal("Compra el juego completo por $2.99", BuyText(s));

            s.Restart();
            s.Run("wait 6");
            Assert.Equal("Compra el juego completo por $2.99", BuyText(s));
            // After the restart the first and third buttons read "English (UK)" and "Português",
            // unlike the labels checked before.
            Assert.Equal("English (UK)", TextOf("LanguageButton_1/Name"));
            Assert.Equal("Português", TextOf("LanguageButton_3/Name"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
