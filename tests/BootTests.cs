/*
 * Checks the boot sequence. TestGame.Start must log the readiness of every manager in a pinned
 * order, then the all-ready line, and leave the Hangar scene showing the starting coins. A second
 * test starts ExampleGame directly, without running any frames, and expects each manager to throw
 * its not-ready message.
 */
using System;
using System.Linq;
using AirFighter.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AirFighter.Tests
{
    public class BootTests
    {
        [Fact]
        public void ManagersGetReadyInOrderAndTheHangarLoads()
        {
            TestGame t = TestGame.Start();

            string[] ready = t.Log.Where(l => l.EndsWith(" manager is ready.")).ToArray();
            // Twelve managers report ready. Only the positions of Player (first), GameScenes
            // (second) and Localization (sixth) are pinned, so the others may swap among
            // themselves.
            Assert.Equal(12, ready.Length);
            Assert.Equal("Player manager is ready.", ready[0]);
            Assert.Equal("GameScenes manager is ready.", ready[1]);
            Assert.Equal("Localization manager is ready.", ready[5]);
            Assert.Contains("Default data loaded, dictionary contains: 21 entries", t.Log);
            Assert.Contains("All managers is ready.", t.Log);
            // The all-ready line must follow the twelfth readiness line, not just appear somewhere
            // in the log.
            Assert.True(t.Log.IndexOf("All managers is ready.") > t.Log.IndexOf(ready[11]));
            Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
            Assert.Contains("Text coinsText: 5000", t.Screen());
            Assert.DoesNotContain(t.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
        }
    

        [Fact]
        public void ManagersRefuseWorkBeforeTheyAreReady()
        {
            // The test skips TestGame.Start, so it clears the engine state left by earlier tests
            // itself.
            Engine.Reset();
            Application.logToConsole = false;
            // The game's output goes to a throwaway StringWriter. No frame is run afterwards, so
            // the managers are checked before they could have become ready.
            new ExampleGame(new System.IO.StringWriter()).Start();

            Assert.Equal("Player manager is not ready yet.", Assert.Throws<Exception>(() => Managers.playerManager.GetCoins()).Message);
            Assert.Equal("Purchases manager is not ready yet.", Assert.Throws<Exception>(() => Managers.purchasesManager.BuyJet(Jets.F_4)).Message);
            Assert.Equal("Localization manager is not ready yet.", Assert.Throws<Exception>(() => Managers.localizationManager.GetLocalizedValue("play")).Message);
            Assert.Equal("Gameplay manager is not ready yet.", Assert.Throws<Exception>(() => Managers.gameplayManager.SetGameMode(GameModes.Survival)).Message);
            Assert.Equal("GameScenes manager is not ready yet.", Assert.Throws<Exception>(() => Managers.scenesManager.LoadScene("Hangar")).Message);
            Assert.Equal("InApp manager is not ready yet.", Assert.Throws<Exception>(() => Managers.inAppManager.RestorePurchases()).Message);
            Assert.Equal("Input manager is not ready yet.", Assert.Throws<Exception>(() => Managers.inputManager.HorizontalAxis).Message);
        }
    }
}
