/*
 * Flies a survival or pursuit game and checks the world scripts: effects and lighting that follow
 * the player or camera, scenery that moves with the jet, jet animations and sounds, enemy
 * reactions to close flight, missiles and pooled targets. Objects are moved or spawned through
 * LeanPool to force each case, and short waits let the update loops react.
 */
using System.Linq;
using AirFighter.Example;
using Lean;
using UnityEngine;
using Xunit;

namespace AirFighter.Tests
{
    public class WorldTests
    {
        [Fact]
        public void WorldScriptsFollowThePlayerCameraAndEffectsSetting()
        {
            TestGame t = TestGame.Start();
            t.Run("click effectsNoButton");
            t.Play("survivalButton");
            PlayerJetController jet = Object.FindObjectOfType<PlayerJetController>();
            // The player light is parented to the player's jet.
            Assert.Equal(jet.transform, GameObject.Find("playerLight").transform.parent);
            // With effects off, the near-camera clouds don't exist. Turning effects on in the
            // pause menu creates them under the camera.
            Assert.Null(TestGame.Find<Transform>("cloudsNearCamera"));
            t.Run("click menuButton", "click effectsButton", "click closeButton");
            Transform nearCamera = TestGame.Find<Transform>("cloudsNearCamera");
            Assert.Equal(Object.FindObjectOfType<Camera>().transform, nearCamera.parent);

            Quaternion sphere = GameObject.Find("cloudSphere").transform.rotation;
            t.Wait(4f);
            Assert.NotEqual(sphere, GameObject.Find("cloudSphere").transform.rotation);
            // The destroyer keeps about 400 units behind the jet, and the ground follows the jet's
            // z within 10. A ground fragment stays at its fixed z of 4500.
            Assert.InRange(GameObject.Find("destroyer").transform.position.z - jet.transform.position.z, -410f, -390f);
            Assert.InRange(GameObject.Find("ground").transform.position.z - jet.transform.position.z, -10f, 10f);
            Assert.Equal(4500f, GameObject.Find("groundFragment").transform.position.z);
        }

        [Fact]
        public void JetAnimationsSoundsAndCloseFlightReactToTheFlight()
        {
            TestGame t = TestGame.Start();
            t.Play("survivalButton");
            PlayerJetController jet = Object.FindObjectOfType<PlayerJetController>();
            SimplePlayerJetAnimation animation = jet.GetComponent<SimplePlayerJetAnimation>();
            AudioSource jetAudio = jet.transform.Find("jetAudio").GetComponent<AudioSource>();
            // The engine pitch is 0.9 at the start and 1.2 at full throttle.
            Assert.Equal(0.9f, jetAudio.pitch, 3);
            t.Run("slide sliderDrossel 1", "axis Horizontal 1");
            t.Wait(0.5f);
            Assert.Equal(1.2f, jetAudio.pitch, 3);
            // The roll is read as a signed angle, so a bank either way counts as nonzero.
            Assert.NotEqual(0f, GeometryUtils.Angle360ToSigned180(animation.jet.rotation.eulerAngles.z));
            t.Run("axis Horizontal 0");

            // Ten seconds of flight are needed for a side attacker to appear. It is then placed 8
            // units right and 3 ahead, close enough to count as a close flight.
            t.Wait(10f);
            EnemyJetController side = Object.FindObjectOfType<EnemySideAttackerJetInputController>().GetComponent<EnemyJetController>();
            side.transform.position = jet.transform.position + jet.transform.right * 8f + jet.transform.forward * 3f;
            t.Wait(0.1f);
            Assert.False(side.transform.Find("closeFlight").gameObject.activeSelf);
            // The close flight plays a close_flight sound on the player and the enemy pilot's
            // English voice, and kills no one.
            Assert.StartsWith("close_flight", jet.transform.Find("soundsAudio").GetComponent<AudioSource>().lastPlayedClip.name);
            Assert.Equal("pilot_en", side.GetComponent<AudioSource>().lastPlayedClip.name);
            Assert.False(side.IsDead);

            side.Health = 50f;
            // Health at 50 shows the first smoke.
            Assert.True(side.GetComponent<SimpleEnemyJetAnimation>().smokes[0].gameObject.activeSelf);

            // A missile spawned 12 units behind the jet, and aimed at it, kills it within half a
            // second. Its model is hidden, the death effect is shown and the engine audio is
            // muted.
            LeanPool.Spawn(Scenes.prefabs.enemyMissile, jet.transform.position - jet.transform.forward * 12f, jet.transform.rotation).GetComponent<EnemyMissile>().SetTarget(jet);
            t.Wait(0.5f);
            Assert.True(jet.IsDead);
            Assert.False(animation.jet.gameObject.activeSelf);
            Assert.True(animation.deadEffect.activeSelf);
            Assert.True(jetAudio.mute);
        }

        [Fact]
        public void PilotSpeaksTheChosenLanguageAndEffectsFlickerAndFaceTheCamera()
        {
            TestGame t = TestGame.Start();
            t.Run("click settingsButton", "click russianButton", "click closeButton");
            t.Play("survivalButton");
            PlayerJetController jet = Object.FindObjectOfType<PlayerJetController>();
            t.Wait(10f);
            EnemyJetController side = Object.FindObjectOfType<EnemySideAttackerJetInputController>().GetComponent<EnemyJetController>();
            // With Russian chosen, the enemy pilot speaks the Russian clip. At 30 units to the
            // side the voice is still triggered.
            side.transform.position = jet.transform.position + jet.transform.right * 30f;
            t.Wait(0.1f);
            Assert.Equal("pilot_ru", side.GetComponent<AudioSource>().lastPlayedClip.name);

            EnemyMissile missile = LeanPool.Spawn(Scenes.prefabs.enemyMissile, jet.transform.position + Vector3.up * 500f, jet.transform.rotation).GetComponent<EnemyMissile>();
            missile.explosion.SetActive(true);
            Light light = missile.explosion.GetComponentInChildren<Light>();
            bool[] states = new bool[6];
            // The explosion light is sampled over six frames of 1/30 s and must be both on and off
            // among them.
            for (int i = 0; i < states.Length; i++)
            {
                t.Wait(1f / 30f);
                states[i] = light.enabled;
            }
            Assert.Contains(true, states);
            Assert.Contains(false, states);
            ParticleSystemRenderer sparks = missile.explosion.GetComponentInChildren<ParticleSystemRenderer>();
            Assert.Single(sparks.gameObject.GetComponents<ParticleSystemRenderer>());
            // The sparks renderer gets its own three-vertex mesh, not the prefab's mesh.
            Assert.NotSame(Scenes.prefabs.enemyMissile.GetComponentInChildren<ParticleSystemRenderer>(true).mesh, sparks.mesh);
            Assert.Equal(3, sparks.mesh.vertices.Length);

            PlaneInputController plane = LeanPool.Spawn(Scenes.prefabs.targetPlane, jet.transform.position + jet.transform.forward * 100f, jet.transform.rotation).GetComponent<PlaneInputController>();
            plane.type = PlaneInputController.TrajectoryType.patrol;
            plane.SetTarget(jet);
            t.Wait(0.1f);
            Assert.True(plane.gameObject.activeSelf);
            // Moving the patrolling plane 2200 units further ahead deactivates it.
            plane.transform.position += jet.transform.forward * 2200f;
            t.Wait(0.1f);
            Assert.False(plane.gameObject.activeSelf);
        }

        [Fact]
        public void HangarModelsStandWithoutEngineEffects()
        {
            TestGame.Start();
            GameObject model = TestGame.Find<JetConfigurator>("model_MIG_21").gameObject;
            // Both lookups include inactive children, and every engine particle system and trail
            // on the hangar model must be inactive.
            Assert.All(model.GetComponentsInChildren<ParticleSystem>(true), p => Assert.False(p.gameObject.activeSelf));
            Assert.All(model.GetComponentsInChildren<TrailRenderer>(true), r => Assert.False(r.gameObject.activeSelf));
        }
    }
}
