/*
 * Checks the main menu, settings, store and adverts through UI commands, reading the captured
 * Debug log for actions that leave the game, such as opened links, leaderboards, purchases and
 * shown ads. Restarts keep PlayerPrefs, so the tests also check what is remembered between
 * launches, such as the effects question, the rate window and the language.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace AirFighter.Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuPlaysBacksSharesAndQuits()
        {
            TestGame t = TestGame.Start();
            Assert.True(TestGame.Active("mainMenuPanel"));
            t.Run("click playButton");
            Assert.False(TestGame.Active("mainMenuPanel"));
            t.Run("click backButton");
            Assert.True(TestGame.Active("mainMenuPanel"));
            // The Escape key acts as the back button from the hangar.
            t.Run("click playButton", "key Escape");
            Assert.True(TestGame.Active("mainMenuPanel"));

            t.Run("click settingsButton");
            Assert.True(TestGame.Active("settingsScreen"));
            // Each link button only logs its Application.OpenURL call, so the log is the only
            // evidence of it. The vk assertion prints the whole log if it fails.
            t.Run("click closeButton", "click rateAppButton", "click leaderBoardButton", "click vkShareButton", "click twitterShareButton", "click facebookShareButton");
            Assert.True(t.Logged("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.app"));
            Assert.True(t.Logged("Leaderboard"));
            Assert.True(t.Logged("Application.OpenURL: https://vk.com/share.php?url=https%3A%2F%2Fplay.google.com"), string.Join("\n", t.Log));
            Assert.True(t.Logged("Application.OpenURL: https://twitter.com/intent/tweet?url="));
            Assert.True(t.Logged("Application.OpenURL: https://www.facebook.com/sharer/sharer.php?u="));

            // The exit button makes Execute return false and sets Quit.
            Assert.False(t.Game.Execute("click exitButton"));
            Assert.True(t.Game.Quit);
        }

        [Fact]
        public void SettingsAreRememberedAndTheFirstLaunchAsksAboutEffects()
        {
            TestGame t = TestGame.Start();
            // Only a first launch asks about effects. The rate window stays hidden until a later
            // launch.
            Assert.True(TestGame.Active("effectsWindow"));
            Assert.False(TestGame.Active("rateWindow"));
            t.Run("click effectsNoButton", "click settingsButton", "click gyroscopeButton");
            Assert.Equal("OFF", TestGame.Text("effectsText"));
            Assert.Equal("Gyroscope", TestGame.Text("controlTypeText"));
            // Turning effects off also turns antialiasing off.
            Assert.Equal(0, QualitySettings.antiAliasing);

            t = TestGame.Restart();
            Assert.False(Managers.settingsManager.enableEffects);
            Assert.Equal(JetControlType.Gyroscope, Managers.settingsManager.jetControlType);
            Assert.False(TestGame.Active("effectsWindow"));
            // The second launch shows the rate window, and declining closes it only for that
            // launch.
            Assert.True(TestGame.Active("rateWindow"));
            t.Run("click rateNoButton");
            Assert.False(TestGame.Active("rateWindow"));

            // The window shows again on the third launch, and accepting opens the store. From then
            // on it is no longer shown.
            t = TestGame.Restart();
            t.Run("click rateYesButton");
            Assert.True(t.Logged("Application.OpenURL: market://details?id=com.example.app"));
            TestGame.Restart();
            Assert.False(TestGame.Active("rateWindow"));
        }

        [Fact]
        public void TextsFollowTheChosenLanguage()
        {
            TestGame t = TestGame.Start();
            Assert.Equal("Play", TestGame.Text("playButtonLabel"));
            t.Run("click settingsButton", "click russianButton");
            Assert.Equal("RUS", TestGame.Text("languageText"));
            string russian = TestGame.Text("playButtonLabel");
            Assert.NotEqual("Play", russian);
            // The label must show the same text that the localization manager returns for the
            // "play" key.
            Assert.Equal(russian, Managers.localizationManager.GetLocalizedValue("play"));

            TestGame.Restart();
            Assert.Equal(russian, TestGame.Text("playButtonLabel"));
            LocalizedText label = TestGame.Find<LocalizedText>("playButtonLabel");
            // An unknown key shows the fallback text instead of failing.
            label.SetLocalizedText("no_such_key");
            Assert.Equal("Localized text not found", TestGame.Text("playButtonLabel"));
        }

        [Fact]
        public void CashPacksGiveCoinsAndPacksTwoToFourTurnAdsOff()
        {
            TestGame t = TestGame.Start();
            t.Run("click playButton", "click storeButton", "click cash1Button");
            // 5000 plus the first pack's 40000 is 45000, and this pack leaves ads on.
            Assert.Equal(45000, Managers.playerManager.GetCoins());
            Assert.Equal("+40000", TestGame.Text("coinsReceivedPanel/coinsText"));
            Assert.False(PlayerPrefs.HasKey("ADS_DISABLED"));

            t.Run("click okButton", "click cash2Button");
            // The second pack adds 80000, which makes 125000, and writes the ADS_DISABLED flag.
            Assert.Equal(125000, Managers.playerManager.GetCoins());
            Assert.Equal(1, PlayerPrefs.GetInt("ADS_DISABLED"));

            t.Run("click restoreButton");
            // Purchasing is never initialized in the test, so restoring fails and logs why.
            Assert.True(t.Logged("RestorePurchases FAIL. Not initialized."));
            Assert.True(t.Logged("OnInitializeFailed"));
            t.Run("click closeButton", "click coinsButton");
            Assert.True(TestGame.Active("shopPanel"));
        }

        [Fact]
        public void RewardedVideoGivesCoinsAndAFinishedGameShowsAnInterstitialUnlessAdsAreOff()
        {
            TestGame t = TestGame.Start();
            t.Run("click playButton", "click rewardAdvButton");
            // The rewarded video adds 1000 to the 5000 start coins.
            Assert.Equal(6000, Managers.playerManager.GetCoins());
            Assert.Equal("+1000", TestGame.Text("coinsReceivedPanel/coinsText"));

            t.Run("click backButton");
            t.Play("pursuitButton");
            t.Run("click exitButton");
            // The interstitial appears a moment after leaving a finished game, hence the wait.
            t.Wait(1f);
            Assert.True(t.Logged("Advertisement shown: video"));

            t.Log.Clear();
            // With ads off, the same route ends on the rewards panel and no advertisement is
            // logged.
            Managers.advManager.DisableAds();
            t.Run("click closeButton", "click backButton");
            t.Play("pursuitButton");
            t.Run("click exitButton");
            t.Wait(1f);
            Assert.True(TestGame.Active("rewardsPanel"));
            Assert.False(t.Logged("Advertisement shown"));
        }
    }
}
