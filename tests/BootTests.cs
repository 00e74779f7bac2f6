using System.Linq;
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
            Assert.Equal(12, ready.Length);
            Assert.Equal("Player manager is ready.", ready[0]);
            Assert.Equal("GameScenes manager is ready.", ready[1]);
            Assert.Equal("Localization manager is ready.", ready[5]);
            Assert.Contains("All managers is ready.", t.Log);
            Assert.True(t.Log.IndexOf("All managers is ready.") > t.Log.IndexOf(ready[11]));
            Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
            Assert.Contains("Text coinsText: 5000", t.Screen());
            Assert.DoesNotContain(t.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
        }
    }
}
