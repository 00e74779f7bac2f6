// The prefabs Unity would load for this game, built in code under an inactive root that survives scene
// loads, so that they never run themselves: one jet per Jets value, the enemies, missiles, rings, the camera,
// the three game modes and their HUD canvas. Art is blank; clips are empty AudioClips with names.
using System.Collections.Generic;
using System.Linq;
using ConfigData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static AirFighter.Example.SceneBuilder;

namespace AirFighter.Example
{
    public class Prefabs
    {
        // Per jet: min and max speed (km/h), acceleration, deceleration (km/h per second), vertical and horizontal
        // mobility (units per second), loop, flares, price, upgrade base price.
        public static readonly Dictionary<Jets, (int min, int max, float acel, float decel, float vert, float hor, bool loop, bool flares, int price, int upgrade)> Stats =
            new Dictionary<Jets, (int, int, float, float, float, float, bool, bool, int, int)>
            {
                { Jets.MIG_21, (300, 1200, 150f, 120f, 12f, 14f, false, false, 0, 2000) },
                { Jets.F_4, (320, 1400, 160f, 130f, 13f, 15f, false, true, 20000, 3000) },
                { Jets.MIG_29, (350, 1600, 180f, 140f, 15f, 17f, true, false, 40000, 4000) },
                { Jets.F_16, (350, 1700, 190f, 150f, 16f, 18f, true, true, 60000, 5000) },
                { Jets.MIG_31BM, (400, 2000, 170f, 140f, 13f, 15f, false, true, 90000, 6000) },
                { Jets.F_22, (400, 2100, 210f, 170f, 18f, 20f, true, true, 130000, 7000) },
                { Jets.SU_35, (420, 2200, 220f, 170f, 19f, 21f, true, true, 180000, 8000) },
                { Jets.SU_47, (450, 2300, 230f, 180f, 20f, 22f, true, true, 240000, 9000) },
                { Jets.T_50_PAKFA, (480, 2500, 250f, 200f, 22f, 24f, true, true, 320000, 10000) },
            };

        public readonly Transform root;
        public readonly Dictionary<Jets, GameObject> jets = new Dictionary<Jets, GameObject>();
        public GameObject camera;
        public GameObject playerMissile;
        public GameObject enemyMissile;
        public EnemyJetController forwardAttacker;
        public EnemyJetController sideAttacker;
        public EnemyJetController backAttacker;
        public EnemyJetController targetPlane;
        public AirRingController ring;
        public SimpleGameUIController hud;
        public SurvivalGameMode survival;
        public PursuitGameMode pursuit;
        public AirRingsGameMode airRings;

        public Prefabs()
        {
            GameObject prefabsRoot = Go("Prefabs", active: false);
            Object.DontDestroyOnLoad(prefabsRoot);
            root = prefabsRoot.transform;

            camera = Go("cameraPrefab", root, "CameraHolder");
            camera.AddComponent<Camera>();

            playerMissile = Missile("PlayerMissile", "PlayerMissile");
            playerMissile.AddComponent<PlayerMissile>();
            FillEffects(playerMissile.GetComponent<PlayerMissile>());

            enemyMissile = Missile("enemyMissile", "EnemyMissile");
            FillEffects(enemyMissile.AddComponent<EnemyMissile>());

            foreach (Jets jet in Stats.Keys)
            {
                jets[jet] = PlayerJet(jet);
            }

            forwardAttacker = Enemy<EnemyForwardAttackerJetInputController>("forwardAttacker");
            sideAttacker = Enemy<EnemySideAttackerJetInputController>("sideAttacker");
            Set(sideAttacker.GetComponent<EnemySideAttackerJetInputController>(), "pilotAudio", sideAttacker.gameObject.AddComponent<AudioSource>());
            Set(sideAttacker.GetComponent<EnemySideAttackerJetInputController>(), "ruPilot", Clip("pilot_ru"));
            Set(sideAttacker.GetComponent<EnemySideAttackerJetInputController>(), "enPilot", Clip("pilot_en"));
            backAttacker = Enemy<EnemyBackAttackerJetInputController>("backAttacker");
            targetPlane = Enemy<EnemyJetInputController>("targetPlane");
            targetPlane.gameObject.AddComponent<PlaneInputController>();

            GameObject ringGo = Go("ring", root);
            ringGo.AddComponent<SphereCollider>().radius = 15f;
            ring = ringGo.AddComponent<AirRingController>();
            Add<AirRingCheckPoint>(ringGo, ("normalColor", Color.white), ("onCheckColor", Color.green));

            hud = Hud();

            survival = Go("SurvivalGameMode", root).AddComponent<SurvivalGameMode>();
            Set(survival, "mode", GameModes.Survival);
            Set(survival, "gameModeUI", hud);
            Set(survival, "forwardAttackerJetPrefabs", new[] { forwardAttacker });
            Set(survival, "sideAttackerJetPrefabs", new[] { sideAttacker });
            Set(survival, "backAttackerJetPrefabs", new[] { backAttacker });
            Set(survival, "enemyMissile", enemyMissile);
            Set(survival, "killMessages", new[] { "Destroyed!", "Nice shot!" });
            Set(survival, "killMessagesColors", new[] { Color.red, Color.yellow });
            Set(survival, "dodgeMessages", new[] { "Dodged!", "Missed you!" });
            Set(survival, "dodgeMessagesColors", new[] { Color.green, Color.cyan });

            pursuit = Go("PursuitGameMode", root).AddComponent<PursuitGameMode>();
            Set(pursuit, "mode", GameModes.Pursuit);
            Set(pursuit, "gameModeUI", hud);
            Set(pursuit, "targetPlanePrefabs", new[] { targetPlane });
            Set(pursuit, "scoreOnDistance", new[] { Band(2f, 100), Band(1f, 250), Band(0.5f, 500) });

            airRings = Go("AirRingsGameMode", root).AddComponent<AirRingsGameMode>();
            Set(airRings, "mode", GameModes.AirRings);
            Set(airRings, "gameModeUI", hud);
            Set(airRings, "ringPrefab", ring);
        }

        private static PursuitGameMode.ScoreOnDistance Band(float maxDist, int score)
        {
            return new PursuitGameMode.ScoreOnDistance { maxDist = maxDist, score = score };
        }

        public static JetStats StatsOf(Jets jet)
        {
            var s = Stats[jet];
            return new JetStats
            {
                minSpeedKmh = s.min, maxSpeedKmh = s.max, acelerationKmh = s.acel, decelerationKmh = s.decel,
                mobilityVert = s.vert, mobilityHor = s.hor, haveLoop = s.loop, haveFlares = s.flares
            };
        }

        private GameObject Missile(string name, string tag)
        {
            GameObject go = Go(name, root, tag);
            CapsuleCollider c = go.AddComponent<CapsuleCollider>();
            c.direction = 2;
            c.radius = 1f;
            c.height = 4f;
            go.AddComponent<MeshRenderer>();
            go.AddComponent<AudioSource>();
            return go;
        }

        // The missiles' explosion, fire and smoke; the explosion flickers its light and turns its mesh particles.
        private static void FillEffects(MonoBehaviour missile)
        {
            Transform t = missile.transform;
            GameObject explosion = Go("explosion", t, active: false);
            GameObject light = Go("explosionLight", explosion.transform);
            light.AddComponent<Light>();
            light.AddComponent<WFX_LightFlicker>();
            GameObject sparks = Go("explosionSparks", explosion.transform);
            sparks.AddComponent<ParticleSystem>();
            sparks.GetComponent<ParticleSystemRenderer>().mesh = new Mesh { name = "spark", vertices = new[] { Vector3.zero, Vector3.up, Vector3.right } };
            sparks.AddComponent<WFX_ParticleMeshBillboard>();
            Set(missile, "explosion", explosion);
            Set(missile, "fire", Go("fire", t));
            Set(missile, "smoke", Go("smoke", t));
        }

        private GameObject PlayerJet(Jets jet)
        {
            GameObject go = Go("Jet_" + jet, root);
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            Set(go.AddComponent<JetConfigurator>(), "stats", StatsOf(jet));

            GameObject model = Go("model", go.transform);
            Go("jetBurst", model.transform).AddComponent<ParticleSystem>();
            Go("trail", model.transform).AddComponent<TrailRenderer>();
            GameObject flare = Go("flare", go.transform, new Vector3(0f, 0f, -6f));
            flare.AddComponent<ParticleSystem>();

            GameObject destroyCollider = Go("destroyCollider", go.transform, "Player");
            CapsuleCollider capsule = destroyCollider.AddComponent<CapsuleCollider>();
            capsule.direction = 2;
            capsule.radius = 2f;
            capsule.height = 14f;

            // The flares cover the tail; their own kinematic body keeps their triggers away from the jet.
            GameObject flaresCollider = Go("flaresCollider", go.transform, new Vector3(0f, 0f, -20f), "Flares");
            flaresCollider.SetActive(false);
            flaresCollider.AddComponent<SphereCollider>().radius = 15f;
            flaresCollider.AddComponent<Rigidbody>().isKinematic = true;

            GameObject gun = Go("machineGun", go.transform, new Vector3(0f, 0f, 8f));
            MachineGun machineGun = gun.AddComponent<MachineGun>();

            Transform camPosition = Go("CamPosition", go.transform, new Vector3(0f, 6f, -25f)).transform;
            Transform firstPerson = Go("firstPersonPosition", go.transform, new Vector3(0f, 1f, 4f)).transform;

            PlayerJetController controller = go.AddComponent<PlayerJetController>();
            controller.destroyCollider = destroyCollider;
            controller.flaresCollider = flaresCollider;
            controller.machineGun = machineGun;
            controller.missile = playerMissile;
            controller.CamPosition = camPosition;
            controller.MaxHorDeviation = 40f;
            controller.MaxVertDeviation = 20f;
            Set(controller, "TimeToOverheat", 5f);

            go.AddComponent<PlayerJetInputController>();
            Set(go.AddComponent<CameraController>(), "firstPersonPosition", firstPerson);

            PlayerJetSounds sounds = go.AddComponent<PlayerJetSounds>();
            Set(sounds, "soundsAudio", Go("soundsAudio", go.transform).AddComponent<AudioSource>());
            Set(sounds, "jetAudio", Go("jetAudio", go.transform).AddComponent<AudioSource>());
            Set(sounds, "closeFlightClips", new[] { Clip("close_flight_1"), Clip("close_flight_2") });
            Set(sounds, "missileLaunch", Clip("missile_launch"));
            Set(sounds, "missileDodge", Clip("missile_dodge"));
            Set(sounds, "loop", Clip("loop"));
            Set(sounds, "flares", Clip("flares"));
            Set(sounds, "alarm", Clip("alarm"));

            SimplePlayerJetAnimation animation = go.AddComponent<SimplePlayerJetAnimation>();
            animation.jet = model.transform;
            animation.deadEffect = Go("deadEffect", go.transform);
            animation.jetBursts = new List<ParticleSystem> { model.GetComponentInChildren<ParticleSystem>(true) };
            animation.trailMaterial = new Material("trail");
            animation.flares = new List<ParticleSystem> { flare.GetComponent<ParticleSystem>() };
            return go;
        }

        // A hangar model of a jet: its configurator, and the engine effects that the hangar animation turns off.
        public static GameObject HangarModel(Jets jet, Transform parent)
        {
            GameObject go = Go("model_" + jet, parent);
            Set(go.AddComponent<JetConfigurator>(), "stats", StatsOf(jet));
            Go("jetBurst", go.transform).AddComponent<ParticleSystem>();
            Go("trail", go.transform).AddComponent<TrailRenderer>();
            go.AddComponent<PlayerJetHangarAnimation>();
            return go;
        }

        private EnemyJetController Enemy<TInput>(string name) where TInput : MonoBehaviour
        {
            GameObject go = Go(name, root, "Enemy");
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
            capsule.direction = 2;
            capsule.radius = 2f;
            capsule.height = 14f;
            EnemyJetController controller = go.AddComponent<EnemyJetController>();
            go.AddComponent<TInput>();

            GameObject close = Go("closeFlight", go.transform, "CloseFlight");
            close.AddComponent<SphereCollider>().radius = 12f;
            close.AddComponent<Rigidbody>().isKinematic = true;
            close.AddComponent<CloseFlightCollider>();

            GameObject model = Go("model", go.transform);
            GameObject smoke = Go("smoke", model.transform, active: false);
            SimpleEnemyJetAnimation animation = go.AddComponent<SimpleEnemyJetAnimation>();
            animation.jet = model.transform;
            animation.deadEffect = Go("deadEffect", go.transform);
            animation.jetBursts = new List<ParticleSystem> { Go("jetBurst", model.transform).AddComponent<ParticleSystem>() };
            animation.smokes = new List<ParticleSystem> { smoke.AddComponent<ParticleSystem>() };
            animation.trailMaterial = new Material("enemyTrail");
            return controller;
        }

        // The HUD canvas: every widget of the game; each one keeps itself only in the modes it serves.
        private SimpleGameUIController Hud()
        {
            GameObject canvas = Go("GameUI", root, ui: true);
            SimpleGameUIController controller = canvas.AddComponent<SimpleGameUIController>();
            Transform c = canvas.transform;

            Widget<ScoreUIWidget>(c, "scoreWidget");
            Widget<SpeedUIWidget>(c, "speedWidget");
            Widget<DistanceUIWidget>(c, "distanceWidget");
            Widget<StartCountdownUIWidget>(c, "countdownWidget");
            Widget<TimeLeftUIWidget>(c, "timeLeftWidget", ("normalColor", Color.white), ("littleTimeColor", Color.red),
                ("normalOutlineColor", Color.black), ("littleTimeOutlineColor", Color.white));
            Widget<PursuitTargetDistanceUIWidget>(c, "targetDistanceWidget", ("normalColor", Color.white), ("targetBehindColor", Color.red),
                ("normalOutlineColor", Color.black), ("targetBehindOutlineColor", Color.white));

            PursuitHelpMessagesUIWidget help = Go("helpMessagesWidget", c, ui: true).AddComponent<PursuitHelpMessagesUIWidget>();
            Text helpText = Text(help.transform, "msg", string.Empty, "pursuit_close");
            Set(help, "msg", helpText);
            Set(help, "locMsg", helpText.GetComponent<LocalizedText>());
            System.Type helpType = typeof(PursuitHelpMessagesUIWidget).GetNestedType("HelpMessages", System.Reflection.BindingFlags.NonPublic);
            Set(help, "helpMessages", ToList(helpType, new[]
            {
                Make(helpType, ("distance", PursuitGameMode.DistanceToTarget.Close), ("message", "pursuit_close"), ("color", Color.green)),
                Make(helpType, ("distance", PursuitGameMode.DistanceToTarget.Normal), ("message", "pursuit_normal"), ("color", Color.white)),
                Make(helpType, ("distance", PursuitGameMode.DistanceToTarget.TooFar), ("message", "pursuit_too_far"), ("color", Color.red)),
                Make(helpType, ("distance", PursuitGameMode.DistanceToTarget.Ahead), ("message", "pursuit_ahead"), ("color", Color.yellow)),
            }));

            Widget<PopupMessageUIWidget>(c, "popupMessageWidget");
            Widget<MissileAlarmUIWidget>(c, "missileAlarmWidget");
            Widget<MissileButtonUIWidget>(c, "missileWidget");
            Widget<LoopButtonUIWidget>(c, "loopWidget");
            Widget<BarrelRollButtonUIWidget>(c, "barrelRollWidget");
            Widget<FlaresButtonUIWidget>(c, "flaresWidget");

            GameObject gun = Go("MachineGunButton", c, ui: true);
            gun.AddComponent<EventTrigger>();
            FillUi(gun.AddComponent<MachineGunButtonUIWidget>());

            Widget<PauseButtonUIWidget>(c, "pauseWidget");
            MenuButtonUIWidget menu = Widget<MenuButtonUIWidget>(c, "menuWidget");
            Set(menu, "settingsScreen", SettingsScreen(c));
            Widget<ExitGameButtonUIWidget>(c, "exitWidget");
            Widget<DrosselUIWidget>(c, "drosselWidget").transform.Find("sliderDrossel").GetComponent<Slider>().value = 0.5f;
            Widget<CalibrationUIWidget>(c, "calibrationWidget");
            Widget<JoystickUIWidget>(c, "joystickWidget");
            Widget<SimpleUIWidget>(c, "crosshairWidget");

            RadarUIWidget radar = Go("radarWidget", c, ui: true).AddComponent<RadarUIWidget>();
            ((RectTransform)radar.transform).sizeDelta = new Vector2(160f, 160f);
            Set(radar, "enemies", Enumerable.Range(0, 8).Select(i => (RectTransform)Go("enemyBlip" + i, radar.transform, ui: true).transform).ToList());
            Set(radar, "missiles", Enumerable.Range(0, 8).Select(i => (RectTransform)Go("missileBlip" + i, radar.transform, ui: true).transform).ToList());

            SpecialMessagesUIWidget special = Go("specialMessagesWidget", c, ui: true).AddComponent<SpecialMessagesUIWidget>();
            Set(special, "textsDodge", Messages(special.transform, "dodgeMessage", "DODGE!"));
            Set(special, "textsDestroyed", Messages(special.transform, "destroyedMessage", "DESTROYED!"));
            Set(special, "textsDestroyedWithMachineGun", Messages(special.transform, "gunKillMessage", "GUN KILL!"));
            Set(special, "availablePositions", Enumerable.Range(0, 8).Select(i => (RectTransform)Go("position" + i, special.transform, new Vector3(i * 40f - 140f, 120f, 0f)).gameObject.AddComponent<RectTransform>()).ToList());

            BonusInfoUIWidget bonus = Go("bonusWidget", c, ui: true).AddComponent<BonusInfoUIWidget>();
            for (int i = 0; i < 4; i++)
            {
                Text(bonus.transform, "bonusText" + i).gameObject.AddComponent<BonusText>();
            }
            return controller;
        }

        private static List<SpecialMessage> Messages(Transform parent, string name, string text)
        {
            return Enumerable.Range(0, 3).Select(i => Text(parent, name + i, text, active: false).gameObject.AddComponent<SpecialMessage>()).ToList();
        }

        private static T Widget<T>(Transform canvas, string name, params (string field, object value)[] values) where T : MonoBehaviour
        {
            T widget = Go(name, canvas, ui: true).AddComponent<T>();
            foreach ((string field, object value) in values)
            {
                Set(widget, field, value);
            }
            return FillUi(widget);
        }

        // The settings screen (hangar main menu and game HUD), with the language section.
        public static SettingsScreen SettingsScreen(Transform parent)
        {
            GameObject go = Go("settingsScreen", parent, ui: true);
            SettingsScreen screen = go.AddComponent<SettingsScreen>();
            GameObject language = Go("languageSection", go.transform, ui: true);
            Set(screen, "languageSection", language);
            Set(screen, "englishButton", Button(language.transform, "englishButton"));
            Set(screen, "russianButton", Button(language.transform, "russianButton"));
            Text(go.transform, "settingsTitle", string.Empty, "settings");
            return FillUi(screen);
        }
    }
}
