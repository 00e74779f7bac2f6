/*
 * Plays each game mode through TestGame and checks its rules. These cover start-up and the
 * countdown, survival's enemies, death payout, enemy limits, flares and dodges, kill bonuses,
 * enemy steering and respawn, pursuit's distance bands and end conditions, and the air rings
 * timer. Several tests place objects by hand so that an outcome comes at a known moment instead of
 * waiting for the mode's own spawns. Examples are missiles spawned from LeanPool behind the jet,
 * the forward attacker parked in front of the gun and an enemy on a turned anchor.
 */
using System.Collections.Generic;
using System.Linq;
using AirFighter.Example;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace AirFighter.Tests
{
    public class GameModeTests
    {
        /// <summary>
        /// Waits in 1 s steps, at most as many steps as the integer counter stays below seconds,
        /// and stops early once the Hangar is active. With seconds 3 that is up to 3 waits, and
        /// with 2.5 also 3 (i = 0, 1, 2). It fails if the Hangar still isn't active.
        /// </summary>
        private static void WaitForHangar(TestGame t, float seconds)
        {
            for (int i = 0; i < seconds && SceneManager.GetActiveScene().name != "Hangar"; i++)
            {
                t.Wait(1f);
            }
            Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StartingAGameBringsTheJetCameraHudAndCountdown()
        {
            TestGame t = TestGame.Start();
            // Start game opens the mode selection panel, and choosing survival loads the game
            // environment within 0.1 s.
            t.Run("click playButton", "click startGameButton");
            Assert.True(TestGame.Active("modeSelectionPanel"));
            t.Run("click survivalButton");
            t.Wait(0.1f);

            Assert.Equal(Scenes.GameEnvironment, SceneManager.GetActiveScene().name);
            PlayerJetController jet = Object.FindObjectOfType<PlayerJetController>();
            // The jet is anchored at height 100 and tagged Player, with the camera parented to its
            // CamPosition. Input stays off until the countdown ends.
            Assert.Equal(new Vector3(0f, 100f, 0f), jet.anchorPoint.position);
            Assert.Equal("Player", jet.gameObject.tag);
            Assert.Equal(jet.CamPosition, Object.FindObjectOfType<Camera>().transform.parent);
            Assert.NotNull(Object.FindObjectOfType<SimpleGameUIController>());
            Assert.False(jet.GetComponent<PlayerJetInputController>().enabled);

            List<string> countdown = new List<string>();
            // 135 steps of 1/30 s cover 4.5 s. Each distinct non-empty countdown text is kept in
            // the order it is first seen, and these must be exactly 3, 2, 1.
            for (int i = 0; i < 135; i++)
            {
                t.Wait(1f / 30f);
                string s = TestGame.Text("countdownText");
                if (!string.IsNullOrEmpty(s) && !countdown.Contains(s))
                {
                    countdown.Add(s);
                }
            }
            Assert.Equal(new[] { "3", "2", "1" }, countdown);
            Assert.True(jet.GetComponent<PlayerJetInputController>().enabled);
            Assert.True(Managers.gameplayManager.GetComponentInChildren<SurvivalGameMode>().IsPlaying());

            // Changing mode while one is playing only logs a message. The mode stays survival and
            // no pursuit object is created.
            Managers.gameplayManager.SetGameMode(GameModes.Pursuit);
            Assert.True(t.Logged("Can't change game mode while current mode is playing"));
            Assert.Equal(GameModes.Survival, Managers.gameplayManager.currentGameMode);
            Assert.Null(Object.FindObjectOfType<PursuitGameMode>());
        }

        [Fact]
        public void SurvivalEndsInDeathWithCoinsFromTheScoreAndTheRewardsPanel()
        {
            TestGame t = TestGame.Start();
            t.Play("survivalButton");
            SurvivalGameMode mode = Object.FindObjectOfType<SurvivalGameMode>();
            HashSet<string> seen = new HashSet<string>();
            // Samples once a second for up to 90 s until the jet's death stops the mode, gathering
            // the names of every enemy jet and missile alive at each sample.
            for (int i = 0; i < 90 && mode.IsPlaying(); i++)
            {
                t.Wait(1f);
                seen.UnionWith(Object.FindObjectsOfType<EnemyJetController>().Select(e => e.name));
                seen.UnionWith(Object.FindObjectsOfType<EnemyMissile>().Select(e => e.name));
            }

            Assert.True(Object.FindObjectOfType<PlayerJetController>().IsDead);
            // Instances are named after their prefab with "(Clone)". All three attacker kinds and
            // the enemy missile must have appeared, in sorted order.
            Assert.Equal(new[] { "backAttacker(Clone)", "enemyMissile(Clone)", "forwardAttacker(Clone)", "sideAttacker(Clone)" }, seen.OrderBy(s => s));
            int score = mode.GetPlayerScore();
            // The score is at least 200 per whole km. For example, 3.7 km truncates to 3, so at
            // least 600.
            Assert.True(score >= 200 * (int)mode.GetDistanseKm());
            WaitForHangar(t, 3);
            // The payout is 40% of the score, truncated and added to the 5000 starting coins. A
            // score of 1234 gives 493.6, so 493, for 5493 coins.
            Assert.Equal(5000 + (int)(score * 0.4f), Managers.playerManager.GetCoins());
            Assert.Equal(score.ToString(), TestGame.Text("scoreText"));
            Assert.True(t.Logged("Score reported: True"));
        }

        private static EnemyMissile MissileBehind(PlayerJetController jet, float distance)
        {
            Transform t = jet.transform;
            // The missile is taken from the pool at distance behind the jet along its forward,
            // facing the same way, and homes on the jet.
            EnemyMissile missile = LeanPool.Spawn(Scenes.prefabs.enemyMissile, t.position - t.forward * distance, t.rotation).GetComponent<EnemyMissile>();
            missile.SetTarget(jet);
            return missile;
        }

        [Fact]
        public void SurvivalKeepsItsEnemyLimitsFlaresStopMissilesAndAerobaticsDodgeThem()
        {
            TestGame t = TestGame.Start();
            // One coin top-up buys the next jet in the list.
            t.Run("click playButton", "click addCoins", "click nextJetButton", "click buyJetButton");
            t.Play("survivalButton");
            SurvivalGameMode mode = Object.FindObjectOfType<SurvivalGameMode>();
            PlayerJetController jet = mode.GetPlayerJetController();
            // For 24 s, each one-second sample allows at most one forward attacker, one side
            // attacker and two back attackers.
            for (int i = 0; i < 24; i++)
            {
                t.Wait(1f);
                Assert.True(Object.FindObjectsOfType<EnemyForwardAttackerJetInputController>().Length <= 1);
                Assert.True(Object.FindObjectsOfType<EnemySideAttackerJetInputController>().Length <= 1);
                Assert.True(Object.FindObjectsOfType<EnemyBackAttackerJetInputController>().Length <= 2);
            }

            // With flares out, a missile launched 40 behind is stopped within 2.5 s, so its
            // renderer turns off, and the jet survives.
            t.Run("click flaresButton");
            EnemyMissile stopped = MissileBehind(jet, 40f);
            t.Wait(2.5f);
            Assert.False(stopped.GetComponent<MeshRenderer>().enabled);
            Assert.False(jet.IsDead);

            t = TestGame.Start();
            t.Play("survivalButton");
            mode = Object.FindObjectOfType<SurvivalGameMode>();
            jet = mode.GetPlayerJetController();
            AudioSource sounds = jet.transform.Find("soundsAudio").GetComponent<AudioSource>();
            string clipAtDodge = null;
            // The clip name is read when the dodge event fires, since a later sound would replace
            // lastPlayedClip.
            jet.OnMissileDodge += () => clipAtDodge = sounds.lastPlayedClip?.name;
            t.Run("click barrelRollButton");
            int score = mode.GetPlayerScore();
            // A missile 12 behind during a barrel roll is dodged within 0.5 s. This gives at least
            // 500 points, a dodge message and the missile_dodge sound.
            MissileBehind(jet, 12f);
            t.Wait(0.5f);
            Assert.False(jet.IsDead);
            Assert.True(mode.GetPlayerScore() >= score + 500);
            Assert.Contains(ExampleGame.ActiveObjects(), o => o.name.StartsWith("dodgeMessage"));
            Assert.Equal("missile_dodge", clipAtDodge);

            // After 3 s the roll is available again. One roll then faces four missiles at once,
            // and no exception may be logged.
            t.Wait(3f);
            t.Run("click barrelRollButton");
            for (int i = 0; i < 4; i++)
            {
                MissileBehind(jet, 12f);
            }
            t.Wait(0.5f);
            Assert.DoesNotContain(t.Log, l => l.Contains("Exception"));
        }

        // Puts the forward attacker ahead of the player's gun, flying with the player.
        private static EnemyJetController ForwardAttackerAhead(TestGame t, PlayerJetController jet, float distance)
        {
            // A 14 s wait lets the mode spawn its forward attacker. Its AI controller is then
            // turned off and its steering stopped, so only the test moves it.
            t.Wait(14f);
            EnemyJetController forward = Object.FindObjectOfType<EnemyForwardAttackerJetInputController>().GetComponent<EnemyJetController>();
            forward.transform.position = jet.machineGun.transform.position + jet.transform.forward * distance;
            forward.GetComponent<EnemyForwardAttackerJetInputController>().enabled = false;
            forward.StopHorMove();
            forward.StopVertMove();
            // Setting its minimum, maximum and current speed to the jet's speed keeps the gap at
            // distance while both fly. The 0.1 s wait lets that settle.
            forward.minSpeed = forward.maxSpeed = forward.currentSpeedDirect = jet.currentSpeed;
            t.Wait(0.1f);
            return forward;
        }

        [Fact]
        public void KillsScoreAndAMachineGunKillScoresMore()
        {
            // Runs once with the machine gun and once with a missile, each in a fresh game.
            foreach (bool gun in new[] { true, false })
            {
                TestGame t = TestGame.Start();
                t.Play("survivalButton");
                SurvivalGameMode mode = Object.FindObjectOfType<SurvivalGameMode>();
                List<int> bonuses = new List<int>();
                mode.OnBonusScoreReceived += bonuses.Add;
                EnemyJetController forward = ForwardAttackerAhead(t, mode.GetPlayerJetController(), 150f);

                t.Run(gun ? "press MachineGunButton" : "click missileButton");
                t.Wait(1.2f);
                t.Run(gun ? "release MachineGunButton" : "show");
                // A gun kill makes the enemy lose control on the way down, while the missile case
                // must leave LoseControl false at this point.
                Assert.Equal(gun, forward.LoseControl);
                // Waits up to 20 half-second steps, 10 s, for the enemy to die.
                for (int i = 0; i < 20 && !forward.IsDead; i++)
                {
                    t.Wait(0.5f);
                }
                Assert.True(forward.IsDead);
                // Exactly one bonus is reported: 1000 for the gun kill, 500 for the missile kill,
                // each with its own message.
                Assert.Equal(new[] { gun ? 1000 : 500 }, bonuses);
                Assert.Contains(ExampleGame.ActiveObjects(), o => o.name.StartsWith(gun ? "gunKillMessage" : "destroyedMessage"));
            }
        }

        // An enemy turned and banked steers in its own frame, a homing missile flies where it faces, and an enemy
        // that lost control comes back from the pool whole, after a missile hit or the destroyer.
        [Fact]
        public void EnemiesSteerInTheirOwnFrameMissilesHomeAndRespawnsComeBackWhole()
        {
            TestGame t = TestGame.Start();
            t.Play("survivalButton");
            Transform anchor = new GameObject("turnedAnchor").transform;
            anchor.position = new Vector3(0f, 300f, 0f);
            // Yaw 90 and roll 90 make the anchor's frame differ from the world's, so steering in
            // world axes would not reach the targets.
            anchor.rotation = Quaternion.Euler(0f, 90f, 90f);
            EnemyJetController enemy = LeanPool.Spawn(Scenes.prefabs.targetPlane, anchor.position, anchor.rotation);
            enemy.anchorPoint = anchor;
            enemy.horizontalMobilitySpeed = enemy.verticalMobilitySpeed = 20f;
            // Both steering targets are set to 0.75, with mobility 20. After 1 s both move
            // directions must be 0, meaning the targets were reached.
            enemy.currentHorizontalTargetPosition = enemy.currentVerticalTargetPosition = 0.75f;
            t.Wait(1f);
            Assert.Equal(0, enemy.GetHorMoveDirection());
            Assert.Equal(0, enemy.GetVertMoveDirection());

            // At zero health one missile hit kills the enemy.
            enemy.Health = 0f;
            // The missile starts 20 to the world's left and 80 behind the enemy, so it has to turn
            // to reach it.
            PlayerMissile missile = LeanPool.Spawn(Scenes.prefabs.playerMissile, enemy.transform.position - new Vector3(20f, 0f, 80f), Quaternion.identity).GetComponent<PlayerMissile>();
            Assert.True(missile.GetComponent<MeshRenderer>().enabled);
            missile.SetTarget(enemy, 100f, 50f, 300f);
            t.Wait(0.2f);
            // One 1/30 s frame's displacement must point along the missile's facing, with a dot
            // product of at least 0.9998.
            Vector3 from = missile.transform.position, forward = missile.transform.forward;
            t.Wait(1f / 30f);
            Assert.InRange(Vector3.Dot((missile.transform.position - from).normalized, forward), 0.9998f, 1.0001f);
            t.Wait(1.5f);
            Assert.True(enemy.IsDead);
            // Five seconds after the death, spawning the prefab again must return the same pooled
            // instance, with LoosedControl cleared. A new steering target at 0.25 must then be
            // reached as before.
            t.Wait(5f);
            Assert.Same(enemy, LeanPool.Spawn(Scenes.prefabs.targetPlane, anchor.position, anchor.rotation));
            Assert.False(enemy.LoosedControl);
            enemy.currentHorizontalTargetPosition = 0.25f;
            t.Wait(1f);
            Assert.Equal(0, enemy.GetHorMoveDirection());

            enemy.Health = 0f;
            // The second death comes from moving the enemy onto the destroyer object. The instance
            // is back in the pool within 0.1 s.
            enemy.transform.position = GameObject.Find("destroyer").transform.position;
            t.Wait(0.1f);
            Assert.Same(enemy, LeanPool.Spawn(Scenes.prefabs.targetPlane, anchor.position, anchor.rotation));
            t.Wait(1f);
            // After respawning, its rigidbody is kinematic again and it holds within 10 of the
            // anchor's height of 300 instead of falling.
            Assert.True(enemy.GetComponent<Rigidbody>().isKinematic);
            Assert.InRange(enemy.transform.position.y, 290f, 310f);
        }

        [Fact]
        public void PursuitScoresByDistanceBandsAndHelpsTheFlyer()
        {
            TestGame t = TestGame.Start();
            t.Play("pursuitButton");
            PursuitGameMode mode = Object.FindObjectOfType<PursuitGameMode>();
            // After 8 s the target is 0.3 to 1.3 km away. The score is at least 250, a bonus text
            // shows, and the message is the localized pursuit_close. The log also holds the
            // widget's missing-mode warning.
            t.Wait(8f);

            EnemyJetController target = Object.FindObjectOfType<EnemyJetInputController>().GetComponent<EnemyJetController>();
            Assert.InRange(mode.GetDistanseToTargetKm(), 0.3f, 1.3f);
            Assert.True(mode.GetPlayerScore() >= 250);
            Assert.Contains(ExampleGame.ActiveObjects(), o => o.GetComponent<BonusText>() != null);
            Assert.Equal(Managers.localizationManager.GetLocalizedValue("pursuit_close"), TestGame.Text("msg"));
            Assert.True(t.Logged("This widget can't been initialized without gameMode instance."));
        }

        [Fact]
        public void PursuitEndsWhenTheTargetIsTooFarAheadOrBehind()
        {
            // Each case puts the target km along the jet's forward, 7 ahead or 1 behind, to get
            // the warning, then 8.5 ahead or 2.5 behind to end the game. In both it also sits 700
            // to the jet's right.
            foreach ((float km, string message) in new[] { (7f, "pursuit_too_far"), (-1f, "pursuit_ahead") })
            {
                TestGame t = TestGame.Start();
                t.Play("pursuitButton");
                PursuitGameMode mode = Object.FindObjectOfType<PursuitGameMode>();
                t.Wait(6f);
                Transform target = Object.FindObjectOfType<EnemyJetInputController>().transform;
                Transform jet = mode.GetPlayerJetController().transform;

                // For km 7 the target is 7000 ahead and 700 to the right. The mode keeps playing
                // and only shows the warning.
                target.position = jet.position + jet.forward * km * 1000f + jet.right * 700f;
                t.Wait(0.1f);
                Assert.True(mode.IsPlaying());
                Assert.Equal(Managers.localizationManager.GetLocalizedValue(message), TestGame.Text("msg"));

                // Past these distances the mode stops, counts as finished and returns to the
                // Hangar within three 1 s waits.
                target.position = jet.position + jet.forward * (km > 0 ? 8.5f : -2.5f) * 1000f + jet.right * 700f;
                t.Wait(0.1f);
                Assert.False(mode.IsPlaying());
                Assert.True(mode.GameWasFinished());
                WaitForHangar(t, 3);
            }
        }

        [Fact]
        public void AirRingsCountDownWithRingsAheadAndEndAtZero()
        {
            TestGame t = TestGame.Start();
            t.Play("airRingsButton");
            AirRingsGameMode mode = Object.FindObjectOfType<AirRingsGameMode>();
            Transform jet = mode.GetPlayerJetController().transform;
            // A ring is spawned 1000 ahead every 3 s, so one is always more than 300 ahead, also once the pool reuses them.
            for (int i = 0; i < 30; i++)
            {
                t.Wait(1f);
                // Each second at least one ring must be more than 300 ahead of the jet on the z
                // axis.
                Assert.Contains(Object.FindObjectsOfType<AirRingController>(), r => r.transform.position.z > jet.position.z + 300f);
            }
            // After 30 s the time left stands between 29 and 31 and is shown in white.
            Assert.InRange(mode.TimeLeft, 29f, 31f);
            Assert.Equal(Color.white, TestGame.Find<Text>("timeLeft").color);

            // At 51 s the timer text is red. By 61 s play has stopped, with TimeLeft exactly 0,
            // and the Hangar shows the rewards panel with the mode's score.
            t.Wait(21f);
            Assert.Equal(Color.red, TestGame.Find<Text>("timeLeft").color);
            t.Wait(10f);
            Assert.False(mode.IsPlaying());
            Assert.Equal(0f, mode.TimeLeft);
            WaitForHangar(t, 3);
            Assert.True(TestGame.Active("rewardsPanel"));
            Assert.Equal(mode.GetPlayerScore().ToString(), TestGame.Text("scoreText"));
        }
    }
}
