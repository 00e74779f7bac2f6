/*
 * Flies the player jet with TestGame's text commands and the frame clock, then checks its
 * position, speed, weapons and HUD after each step. Each test starts a fresh game. The first
 * switches between the control schemes on the settings screen. The second buys another jet with
 * added coins to test weapon and aerobatic cooldowns. The third checks HUD values, pause, the
 * settings menu and both ways back to the Hangar.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace AirFighter.Tests
{
    public class FlightTests
    {
        /// <summary>
        /// Once a mode is playing, the scene holds the jet whose controller this finds.
        /// </summary>
        private static PlayerJetController Jet()
        {
            return Object.FindObjectOfType<PlayerJetController>();
        }

        [Fact]
        public void ThrottleAxesGyroscopeAndJoystickSteerTheJet()
        {
            TestGame t = TestGame.Start();
            t.Play("pursuitButton");
            PlayerJetController jet = Jet();
            float speed = jet.currentSpeed;

            // Full throttle for 4 s must raise the speed and push OverheatValue past half.
            t.Run("slide sliderDrossel 1");
            t.Wait(4f);
            Assert.True(jet.currentSpeed > speed);
            Assert.True(jet.OverheatValue > 0.5f);
            t.Wait(1.5f);
            // After 5.5 s in all, the jet and the slider both read 0.85 instead of 1, so the
            // throttle was pulled back and the slider follows the jet.
            Assert.Equal(0.85f, jet.currentDrosselPosition, 3);
            Assert.Equal(0.85f, TestGame.Find<Slider>("sliderDrossel").value, 3);

            float x = jet.transform.position.x;
            t.Run("axis Horizontal 1", "axis Vertical -1");
            t.Wait(1f);
            // The jet starts at height 100. In 1 s it must move more than 5 right and drop more
            // than 10.
            Assert.True(jet.transform.position.x > x + 5f);
            Assert.True(jet.transform.position.y < 100f - 10f);

            // The axes are zeroed first so they don't keep steering during the gyroscope phase.
            // The calibrate button exists only in gyroscope mode.
            t.Run("axis Horizontal 0", "axis Vertical 0", "click menuButton", "click gyroscopeButton", "click closeButton");
            Assert.True(TestGame.Active("calibrateButton"));
            x = jet.transform.position.x;
            // A tilt of -0.5 on the accelerometer's x steers the jet left.
            t.Run("accel -0.5 0 0");
            t.Wait(1f);
            Assert.True(jet.transform.position.x < x - 5f);
            // Calibrating at a gyro pitch of 45 makes that the neutral attitude, so the height
            // holds to one decimal place over the next second.
            t.Run("accel 0 0 0", "gyro 0 45 0", "click calibrateButton");
            float y = jet.transform.position.y;
            t.Wait(1f);
            Assert.Equal(y, jet.transform.position.y, 1);
            // Tilting 15 past the calibrated 45 makes the jet climb.
            t.Run("gyro 0 60 0");
            t.Wait(1f);
            Assert.True(jet.transform.position.y > y + 5f);

            // Joystick mode hides the calibrate button and shows the joystick widget, which the
            // Horizontal axis then drives.
            t.Run("click menuButton", "click joystickButton", "click closeButton");
            Assert.False(TestGame.Active("calibrateButton"));
            Assert.True(TestGame.Active("joystickWidget"));
            x = jet.transform.position.x;
            t.Run("axis Horizontal 1");
            t.Wait(1f);
            Assert.True(jet.transform.position.x > x + 5f);
        }

        [Fact]
        public void WeaponsAndAerobaticsFollowTheirCooldownsAndAvailability()
        {
            TestGame t = TestGame.Start();
            // Two coin top-ups pay for the jet three steps along the list. With this jet the
            // missile button starts disabled.
            t.Run("click playButton", "click addCoins", "click addCoins", "click nextJetButton", "click nextJetButton", "click nextJetButton", "click buyJetButton");
            t.Play("survivalButton");
            PlayerJetController jet = Jet();
            Assert.False(TestGame.Find<Button>("missileButton").interactable);

            // During a barrel roll the loop button is locked.
            t.Run("click barrelRollButton");
            Assert.Equal(Aerobatics.BarrelRoll, jet.curAerobatic.aerobatic);
            Assert.False(TestGame.Find<Button>("loopButton").interactable);
            // The roll is over within 1.2 s, then a cooldown keeps its button off for less than
            // another second.
            t.Wait(1.2f);
            Assert.Null(jet.curAerobatic);
            Assert.False(TestGame.Find<Button>("barrelRollButton").interactable);
            t.Wait(1f);
            Assert.True(TestGame.Find<Button>("barrelRollButton").interactable);

            Quaternion rotation = jet.transform.rotation;
            // A loop turns off the destroy collider and the input controller for its whole length
            // and restores both afterwards.
            t.Run("click loopButton");
            Assert.Equal(Aerobatics.Loop, jet.curAerobatic.aerobatic);
            Assert.False(jet.destroyCollider.activeSelf);
            Assert.False(jet.GetComponent<PlayerJetInputController>().enabled);
            t.Wait(3.2f);
            Assert.Null(jet.curAerobatic);
            Assert.True(jet.destroyCollider.activeSelf);
            Assert.True(jet.GetComponent<PlayerJetInputController>().enabled);
            // After a full loop the world rotation must match the one taken before the loop
            // exactly.
            Assert.Equal(rotation, jet.transform.rotation);

            // Zero throttle for 3 s brings the speed under 170, where the loop button stays
            // disabled.
            t.Run("slide sliderDrossel 0");
            t.Wait(3f);
            Assert.True(jet.currentSpeed < 170f);
            Assert.False(TestGame.Find<Button>("loopButton").interactable);

            // Flares enable their collider and lock the button. Both come back within 5.5 s.
            t.Run("click flaresButton");
            Assert.True(jet.flaresCollider.activeSelf);
            Assert.False(TestGame.Find<Button>("flaresButton").interactable);
            t.Wait(5.5f);
            Assert.False(jet.flaresCollider.activeSelf);
            Assert.True(TestGame.Find<Button>("flaresButton").interactable);

            MachineGun gun = jet.machineGun;
            // Holding the gun switches the camera to first person, and releasing it switches back.
            t.Run("press MachineGunButton");
            Assert.True(jet.GetComponent<CameraController>().ToFirst);
            // Six seconds of fire empty the magazine, and the magazine icon then uses the radial
            // fill.
            t.Wait(6f);
            Assert.Equal(0, gun.CurrentShots);
            Assert.Equal(Image.FillMethod.Radial360, TestGame.Find<Image>("CurrentMag").fillMethod);
            // After 2.2 s more with the button still held, the shot count must be below a full
            // magazine.
            t.Wait(2.2f);
            Assert.True(gun.CurrentShots < gun.Magazine);
            t.Run("release MachineGunButton");
            Assert.False(jet.GetComponent<CameraController>().ToFirst);
        }

        [Fact]
        public void HudShowsTheFlightAndPauseMenuAndExitWork()
        {
            TestGame t = TestGame.Start();
            t.Play("survivalButton");
            SurvivalGameMode mode = Object.FindObjectOfType<SurvivalGameMode>();
            // After 20 s the HUD shows the mode's score, a speed of 750 and the distance in km
            // with two decimals. The radar shows blip 0 but not blip 7.
            t.Wait(20f);
            Assert.Equal(mode.GetPlayerScore().ToString(), TestGame.Text("score"));
            Assert.Equal("750", TestGame.Text("speedValue"));
            Assert.Equal(mode.GetDistanseKm().ToString("0.00"), TestGame.Text("distance"));
            Assert.True(TestGame.Active("enemyBlip0"));
            Assert.False(TestGame.Active("enemyBlip7"));

            // Pause sets timeScale to 0, so the mode's distance must not change across the next 1
            // s wait. A second click restores a scale of 1.
            t.Run("click pauseButton");
            Assert.Equal(0f, Time.timeScale);
            float distance = mode.GetDistanseKm();
            t.Wait(1f);
            Assert.Equal(distance, mode.GetDistanseKm());
            t.Run("click pauseButton");
            Assert.Equal(1f, Time.timeScale);

            // The menu pauses the mode and opens settings without the language section. Closing it
            // resumes the mode.
            t.Run("click menuButton");
            Assert.True(mode.IsPaused());
            Assert.True(TestGame.Active("settingsScreen"));
            Assert.False(TestGame.Active("languageSection"));
            t.Run("click closeButton");
            Assert.False(mode.IsPaused());

            // Escape ends play at once, and within 0.5 s the Hangar is back with the rewards
            // panel.
            t.Run("key Escape");
            Assert.False(mode.IsPlaying());
            t.Wait(0.5f);
            Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
            Assert.True(TestGame.Active("rewardsPanel"));

            // A fresh game checks that the exit button also leads back from a pursuit.
            t = TestGame.Start();
            t.Play("pursuitButton");
            t.Run("click exitButton");
            t.Wait(0.5f);
            Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
        }
    }
}
