/*
 * Drives the hangar through its UI and checks the player's profile: coins, owned jets, upgrades
 * and the selected jet. Each test starts from a first launch with empty PlayerPrefs and 5000
 * coins, and "click addCoins" adds 50000. Browsing, buying and upgrading are checked through the
 * shown texts, button states and Managers.playerManager. The buy and upgrade sounds are checked by
 * the last clip played on the audio manager's AudioSource. A restart keeps the PlayerPrefs file,
 * so it checks what the profile saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace AirFighter.Tests
{
    public class HangarTests
    {
        [Fact]
        public void ProfileSurvivesARestart()
        {
            TestGame t = TestGame.Start();
            // Buys F_4 for 20000 and then gives it one speed upgrade, which the test expects to
            // cost 3000 for that jet.
            t.Run("click playButton", "click addCoins", "click nextJetButton", "click buyJetButton", "click speedUpgrade");

            // Only what was saved to PlayerPrefs can survive this, because the world is rebuilt
            // from scratch.
            TestGame.Restart();

            // 5000 start coins plus 50000 added is 55000, less the jet and the upgrade.
            Assert.Equal(55000 - 20000 - 3000, Managers.playerManager.GetCoins());
            Assert.Equal(new[] { Jets.MIG_21, Jets.F_4 }, Managers.playerManager.GetAvailableJets());
            Assert.Equal(1, Managers.playerManager.GetJetUpgrades(Jets.F_4).speedLevel);
            // The bought jet stays selected after the restart, and the hangar shows its full name.
            Assert.Equal(Jets.F_4, Managers.playerManager.selectedJet);
            Assert.Equal("McDonnell Douglas F-4 Phantom II", TestGame.Text("bigName"));

            // Clearing the jets drops every bought jet but keeps MIG_21, the jet owned from the
            // start.
            TestGame.Find<Button>("clearJets").onClick.Invoke();
            Assert.Equal(new[] { Jets.MIG_21 }, Managers.playerManager.GetAvailableJets());
        }

        [Fact]
        public void CoinsNeverGoBelowZeroAndShowKPastAMillion()
        {
            TestGame t = TestGame.Start();
            // The player has 5000 coins at this point, and removing coins must stop at zero rather
            // than go negative.
            t.Run("click playButton", "click removeCoins");
            Assert.Equal("0", TestGame.Text("coinsText"));

            Managers.playerManager.AddCoins(-1000000);
            Assert.Equal("1000000", TestGame.Text("coinsText"));
            // 1000000 plus 50000 is 1050000. Past a million the display shows thousands with a K,
            // so 1050000 / 1000 gives "1050K".
            t.Run("click addCoins");
            Assert.Equal("1050K", TestGame.Text("coinsText"));
        }

        [Fact]
        public void BrowsingShowsEachJetAndPlaysOnlyOwnedOnes()
        {
            TestGame t = TestGame.Start();
            t.Run("click playButton");
            // The hangar opens on MIG_21, the first jet, so there is no previous button.
            Assert.False(TestGame.Active("prevJetButton"));
            Assert.Equal("NATO: Fishbed", TestGame.Text("natoName"));
            Assert.Equal("Max speed: 1200 km/h", TestGame.Text("maxSpeedText"));
            Assert.NotEqual(Color.white, TestGame.Find<Image>("loopImage").color);

            // Two steps along the list is MIG-29, which is not owned. The loop image turns white,
            // the start button is disabled and the selection stays on MIG_21.
            t.Run("click nextJetButton", "click nextJetButton");
            Assert.Equal("MIG-29", TestGame.Text("smallName"));
            Assert.Equal(Color.white, TestGame.Find<Image>("loopImage").color);
            Assert.False(TestGame.Find<Button>("startGameButton").interactable);
            Assert.Equal(Jets.MIG_21, Managers.playerManager.selectedJet);

            // Six more steps reach the jet that the test expects to be the last, where the next
            // button is hidden.
            for (int i = 0; i < 6; i++)
            {
                t.Run("click nextJetButton");
            }
            Assert.Equal("T-50 PAK FA", TestGame.Text("bigName"));
            Assert.False(TestGame.Active("nextJetButton"));
            Assert.True(TestGame.Active("prevJetButton"));
        }

        [Fact]
        public void TheOwnedJetShownIsTheOneFlown()
        {
            TestGame t = TestGame.Start();
            // Going back and forth after the purchase leaves the owned F_4 on screen, so that is
            // the jet that spawns.
            t.Run("click playButton", "click addCoins", "click nextJetButton", "click buyJetButton", "click prevJetButton", "click nextJetButton");
            t.Play("survivalButton");

            // Unity names an instantiated prefab after its source with "(Clone)" appended.
            Assert.Equal("Jet_F_4(Clone)", Object.FindObjectOfType<PlayerJetController>().name);
        }

        [Fact]
        public void BuyingAJetTakesItsPriceAndPlaysTheBuySound()
        {
            TestGame t = TestGame.Start();
            t.Run("click playButton", "click nextJetButton");
            // The price is shown with a thousands separator, and 5000 coins is not enough to buy.
            Assert.Equal("20,000", TestGame.Text("jetPrice"));
            Assert.False(TestGame.Find<Button>("buyJetButton").interactable);

            t.Run("click addCoins", "click buyJetButton");

            // 55000 - 20000 = 35000. An owned jet hides the buy button and enables the start
            // button.
            Assert.Equal("35000", TestGame.Text("coinsText"));
            Assert.Contains(Jets.F_4, Managers.playerManager.GetAvailableJets());
            Assert.False(TestGame.Active("buyJetButton"));
            Assert.True(TestGame.Find<Button>("startGameButton").interactable);
            Assert.Equal("buy", Managers.audioManager.GetComponent<AudioSource>().lastPlayedClip.name);
        }

        [Fact]
        public void BuyingIsRefusedForAnOwnedJetTooFewCoinsOrAJetWithoutPrice()
        {
            TestGame t = TestGame.Start();

            // The calls go to the purchases manager directly, and each refusal is detected only by
            // its log message.
            Managers.purchasesManager.BuyJet(Jets.MIG_21);
            Assert.True(t.Logged("Player already have this jet."));
            Managers.purchasesManager.BuyJet(Jets.SU_47);
            Assert.True(t.Logged("Player don't have enough coins."));
            Managers.purchasesManager.UpgradeJetSpeed(Jets.SU_47);
            Assert.True(t.Logged("Player don't have this jet."));
            // None of the refused calls took any coins.
            Assert.Equal(5000, Managers.playerManager.GetCoins());
            // A jet the player doesn't own has no speed upgrade price.
            Assert.Equal(0, Managers.purchasesManager.GetSpeedUpgradeCurrentPrice(Jets.SU_47));
        }

        [Fact]
        public void UpgradesCostLevelTimesBaseUpToTheMaxLevelAndTheJetFliesWithThem()
        {
            TestGame t = TestGame.Start();
            t.Run("click playButton", "click addCoins");
            // The first speed upgrade of MIG_21 costs 2000, and each level raises the price by
            // that base.
            Assert.Equal("2000", TestGame.Text("speedUpgradePrice"));

            t.Run("click speedUpgrade");
            Assert.Equal("5%", TestGame.Text("speedBonus"));
            Assert.Equal("4000", TestGame.Text("speedUpgradePrice"));
            Assert.Equal("upgrade", Managers.audioManager.GetComponent<AudioSource>().lastPlayedClip.name);
            // One level adds 5%, and 5% of 1200 km/h is 60.
            Assert.Contains("+ 60</color>", TestGame.Text("maxSpeedText"));

            for (int i = 0; i < 4; i++)
            {
                t.Run("click speedUpgrade");
            }
            // Five levels cost 2000+4000+6000+8000+10000 = 30000, which leaves 25000. At 25% the
            // level is at its maximum, so the upgrade button is swapped for the max marker.
            Assert.Equal(55000 - 2000 - 4000 - 6000 - 8000 - 10000, Managers.playerManager.GetCoins());
            Assert.Equal("25%", TestGame.Text("speedBonus"));
            Assert.False(TestGame.Active("speedUpgrade"));
            Assert.True(TestGame.Active("speedMaxUpgrade"));

            t.Run("click controlUpgrade");
            t.Play("survivalButton");
            PlayerJetController jet = Object.FindObjectOfType<PlayerJetController>();
            // 1200 km/h plus 25% is 1500 km/h, and dividing by 3.6 gives m/s. The last argument is
            // the number of decimal places compared.
            Assert.Equal(1500f / 3.6f, jet.maxSpeed, 1);
            // One control level multiplies horizontal mobility by 1.1.
            Assert.Equal(14f * 1.1f, jet.horizontalMobilitySpeed, 2);
        }
    }
}
