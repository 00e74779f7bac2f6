/*
 * Puts the game's own small test scripts on objects in a fresh game and runs them for about six
 * seconds. The results are checked through the log, the object's position and rotation, and the
 * last clip played. The startup log is cleared first, so the expected messages must come first.
 */
using UnityEngine;
using Xunit;

namespace AirFighter.Tests
{
    // The game's own test scripts (src/**/Test) run when put on an object.
    public class TestScriptsTests
    {
        [Fact]
        public void TheGamesTestScriptsRunOnAnObject()
        {
            TestGame t = TestGame.Start();
            t.Log.Clear();
            GameObject prefabs = new GameObject("prefabs");
            // Unity doesn't run Awake on an object under an inactive parent, so "Test awake" can
            // only be logged when TestInstance instantiates the prefab.
            prefabs.SetActive(false);
            GameObject prefab = new GameObject("testAwake");
            prefab.transform.SetParent(prefabs.transform, true);
            prefab.AddComponent<TestAwake>();
            GameObject go = new GameObject("tests");
            go.AddComponent<TestInstance>().testAwake = prefab;
            go.AddComponent<JsonTest>();
            go.AddComponent<TestInput>();
            go.AddComponent<ShareTest>();
            go.AddComponent<MoveForward>();
            testTransform rotating = go.AddComponent<testTransform>();
            TestloopSound sound = go.AddComponent<TestloopSound>();
            go.AddComponent<AudioSource>();
            sound.hammer = AudioClip.Create("hammer");
            sound.drill1 = AudioClip.Create("drill1");
            sound.drill2 = AudioClip.Create("drill2");

            // W is held for the whole run, and the object is expected to move forward along z.
            Input.PressKey(KeyCode.W);
            t.Wait(6.1f);

            // The awake message comes first, followed by the two lines logged by the JSON script.
            Assert.Equal(new[] { "Test awake", "OK", "1" }, t.Log.GetRange(0, 3));
            Assert.Contains("Test start", t.Log);
            // The share script opens four links.
            Assert.Equal(4, t.Log.FindAll(l => l.StartsWith("Application.OpenURL")).Count);
            Assert.True(go.transform.position.z > 0f);
            // The y angle is expected to reach 61 degrees after the 6.1 seconds waited. The last
            // argument means zero decimal places.
            Assert.Equal(61f, rotating.transform.rotation.eulerAngles.y, 0);
            // After the looped sounds have cycled, drill2 is the last clip played.
            Assert.Equal("drill2", go.GetComponent<AudioSource>().lastPlayedClip.name);
        }
    }
}
