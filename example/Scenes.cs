// The game's scenes as Unity would load them, built in code: "Boot" (the app with its managers),
// "Hangar" and the game environment "Game". Each scene is built under an inactive root and then activated,
// so every field holds its scene value before Awake, as when Unity loads a scene file.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static AirFighter.Example.SceneBuilder;

namespace AirFighter.Example
{
    public static class Scenes
    {
        /// <summary>
        /// Scene name of the flying environment, used in three places: it is registered here,
        /// listed in the game scenes manager's available scenes, and written into the mode
        /// selection panel's gameEnvironment field. Renaming it changes all three together.
        /// </summary>
        public const string GameEnvironment = "Game";

        /// <summary>
        /// Holds the instance created when Boot is built and stays null until then, so Boot has to
        /// be built before anything reads it. Hangar and Game use only static members of Prefabs.
        /// </summary>
        public static Prefabs prefabs;

        /// <summary>
        /// Pairs each scene name with the method that builds it. The names here have to match the
        /// "_availableScenes" list passed to GameScenesManager in BuildBoot.
        /// </summary>
        public static void Register()
        {
            SceneManager.RegisterScene("Boot", BuildBoot);
            SceneManager.RegisterScene("Hangar", BuildHangar);
            SceneManager.RegisterScene(GameEnvironment, BuildGame);
        }

        private static void BuildBoot()
        {
            prefabs = new Prefabs();
            // The string arguments to Set below match private serialized field names, such as
            // "jetPrefabs" and "cameraPrefab" in GameInstancesManager. A field renamed in a
            // component must be renamed in the matching call here too.
            GameObject app = Go("BrabeVoGameApp", active: false);
            // The managers fetched with GetComponent below are not added in this method. They have
            // to be on app once BrabeVoGameApp is added, or Set receives null.
            app.AddComponent<BrabeVoGameApp>();
            // Added so the AudioManager's audioSource field can point at it, and its Initialize
            // then skips its own lookup and fallback.
            app.AddComponent<AudioSource>();
            Set(app.GetComponent<PlayerManager>(), "defaultCoins", 5000);
            // The hangar's Awake looks this jet up in its list built from Prefabs.Stats, so the
            // default jet has to be one of those keys.
            Set(app.GetComponent<PlayerManager>(), "defaultJet", Jets.MIG_21);
            Set(app.GetComponent<GameScenesManager>(), "_availableScenes", new[] { "Hangar", GameEnvironment });
            // GameInstancesManager finds the prefab with List.Find by jet, so any jet the player
            // can fly needs an entry here. Otherwise Find returns a default entry with a null
            // prefab.
            Set(app.GetComponent<GameInstancesManager>(), "jetPrefabs", prefabs.jets.Select(j => new GameInstancesManager.JetPrefab { jet = j.Key, prefab = j.Value }).ToList());
            Set(app.GetComponent<GameInstancesManager>(), "cameraPrefab", prefabs.camera);
            Set(app.GetComponent<GameplayManager>(), "gameModes", new[]
            {
                new GameplayManager.GameModesDescription { name = GameModes.Survival, gameModeInstance = prefabs.survival },
                new GameplayManager.GameModesDescription { name = GameModes.Pursuit, gameModeInstance = prefabs.pursuit },
                new GameplayManager.GameModesDescription { name = GameModes.AirRings, gameModeInstance = prefabs.airRings },
            });
            // Built from the same Prefabs.Stats as the hangar's jet list, so every jet shown in
            // the hangar has a price and an upgrade base price.
            Set(app.GetComponent<PurchasesManager>(), "pricesList", Prefabs.Stats.Select(s => new PurchasesManager.JetPrice { jet = s.Key, price = s.Value.price, upgradeBasePrice = s.Value.upgrade }).ToList());
            Set(app.GetComponent<LocalizationManager>(), "defautlLocalization", AvailableLocalizations.ENG);
            Set(app.GetComponent<LocalizationManager>(), "localizations", new[]
            {
                new LocalizationManager.LocalizationFilename(AvailableLocalizations.ENG, "ENG.json"),
                new LocalizationManager.LocalizationFilename(AvailableLocalizations.RUS, "RUS.json"),
            });
            Set(app.GetComponent<SettingsManager>(), "_enableEffects", true);
            Set(app.GetComponent<SettingsManager>(), "_jetControlType", JetControlType.Gamepad);
            Set(app.GetComponent<AudioManager>(), "audioSource", app.GetComponent<AudioSource>());
            Set(app.GetComponent<AudioManager>(), "buySound", Clip("buy"));
            Set(app.GetComponent<AudioManager>(), "upgradeSound", Clip("upgrade"));
            Set(app.GetComponent<AudioManager>(), "clickSound", Clip("click"));
            Set(app.GetComponent<AdvManager>(), "gameId", "1234567");
            Set(app.GetComponent<AchievementsManager>(), "leaderboardId", "best_score");
            // Activating the root now runs each component's Awake with every field above already
            // set.
            app.SetActive(true);
        }

        private static void BuildHangar()
        {
            GameObject scene = Go("Hangar", active: false);
            HangarSceneController hangar = Go("hangarScene", scene.transform).AddComponent<HangarSceneController>();
            // The order of Prefabs.Stats.Keys becomes the next/previous order in the hangar. Each
            // model is parented under the controller, which shows only the current one.
            Set(hangar, "jets", Prefabs.Stats.Keys.Select(j => new HangarSceneController.HangarJet { jet = j, config = Prefabs.HangarModel(j, hangar.transform).GetComponent<JetConfigurator>() }).ToList());
            Transform canvas = Go("canvas", scene.transform, ui: true).transform;
            HangarUIController ui = Go("hangarUI", canvas, ui: true).AddComponent<HangarUIController>();
            // hangar is a public field and is assigned directly, while private serialized fields
            // go through Set.
            ui.hangar = hangar;
            Transform u = ui.transform;
            ui.nextJetButton = Button(u, "nextJetButton");
            ui.prevJetButton = Button(u, "prevJetButton");
            ui.startGameButton = Button(u, "startGameButton", "play");
            // The button starts inactive, and jetPrice is its child, so the price text is hidden
            // and shown along with it.
            ui.buyJetButton = Button(u, "buyJetButton", "buy", active: false);
            ui.jetPrice = Text(ui.buyJetButton.transform, "jetPrice");
            ui.backButton = Button(u, "backButton", "back");
            ui.rewardAdvButton = Button(u, "rewardAdvButton");
            ui.storeButton = Button(u, "storeButton", "store");
            ui.coinsButton = Button(u, "coinsButton");
            ui.addCoins = Button(u, "addCoins");
            ui.removeCoins = Button(u, "removeCoins");
            ui.clearJets = Button(u, "clearJets");
            ui.jetInfo = FillUi(Go("jetInfo", u, ui: true).AddComponent<JetInfoHangarUIWidget>());
            Set(ui.jetInfo, "bonusSpeedColor", Color.green);
            ui.playerCoins = FillUi(Go("playerCoins", u, ui: true).AddComponent<PlayerCoinsHangarUIWidget>());
            ui.upgrades = Upgrades(u);

            ui.rewardsPanel = Panel<RewardsPanel>(u, "rewardsPanel", "rewards");
            ui.modeSelectionPanel = Panel<ModeSelectionPanel>(u, "modeSelectionPanel", "select_mode");
            // StartGame passes this value to the gameplay manager's SetGameEnvironment, so it has
            // to equal a name registered in Register.
            Set(ui.modeSelectionPanel, "gameEnvironment", GameEnvironment);
            ui.coinsReceivedPanel = Panel<CoinsReceivedPanel>(u, "coinsReceivedPanel", "coins_received");
            ui.shopPanel = Panel<ShopPanel>(u, "shopPanel", "shop");

            MainMenuPanel menu = Go("mainMenuPanel", u, ui: true).AddComponent<MainMenuPanel>();
            // Each name is also the MainMenuPanel field that receives the button.
            foreach (string button in new[] { "rateAppButton", "leaderBoardButton", "vkShareButton", "twitterShareButton", "facebookShareButton", "playButton", "settingsButton", "exitButton" })
            {
                // The three share buttons get null as the third argument. The others get their
                // name with "Button" removed and two renames applied: "rateAppButton" becomes
                // "rateApp" and then "rate", "leaderBoardButton" becomes "leaderboard", and
                // "playButton" becomes "play".
                Set(menu, button, Button(menu.transform, button, button.Contains("Share") ? null : button.Replace("Button", string.Empty).Replace("leaderBoard", "leaderboard").Replace("rateApp", "rate")));
            }
            Set(menu, "settingsScreen", Prefabs.SettingsScreen(u));
            ui.mainMenuPanel = menu;

            // Both question windows start inactive. Their yes and no buttons are wired straight to
            // the window's own YesButton and NoButton methods.
            ui.rateWindow = Go("rateWindow", u, ui: true, active: false).AddComponent<RateWindow>();
            Text(ui.rateWindow.transform, "rateQuestion", string.Empty, "rate_question");
            Button(ui.rateWindow.transform, "rateYesButton", "yes").onClick.AddListener(ui.rateWindow.YesButton);
            Button(ui.rateWindow.transform, "rateNoButton", "no").onClick.AddListener(ui.rateWindow.NoButton);
            ui.effectsWindow = Go("effectsWindow", u, ui: true, active: false).AddComponent<EffectsWindow>();
            Text(ui.effectsWindow.transform, "effectsQuestion", string.Empty, "effects_question");
            Button(ui.effectsWindow.transform, "effectsYesButton", "yes").onClick.AddListener(ui.effectsWindow.YesButton);
            Button(ui.effectsWindow.transform, "effectsNoButton", "no").onClick.AddListener(ui.effectsWindow.NoButton);
            scene.SetActive(true);
        }

        /// <summary>
        /// Each of the three max-level texts gets the key "max_level" and is stored in the widget
        /// field whose name matches the text object's name.
        /// </summary>
        private static UpgradesHangarUIWidget Upgrades(Transform parent)
        {
            UpgradesHangarUIWidget upgrades = Go("upgrades", parent, ui: true).AddComponent<UpgradesHangarUIWidget>();
            foreach (string max in new[] { "speedMaxUpgrade", "accelerationMaxUpgrade", "controlMaxUpgrade" })
            {
                Set(upgrades, max, Text(upgrades.transform, max, string.Empty, "max_level"));
            }
            return FillUi(upgrades);
        }

        /// <summary>
        /// The title object is named after the panel, with the given key. For example,
        /// ("shopPanel", "shop") creates "shopPanelTitle" with key "shop".
        /// </summary>
        private static T Panel<T>(Transform parent, string name, string titleKey) where T : MonoBehaviour
        {
            T panel = Go(name, parent, ui: true).AddComponent<T>();
            Text(panel.transform, name + "Title", string.Empty, titleKey);
            return FillUi(panel);
        }

        private static void BuildGame()
        {
            GameObject scene = Go("GameEnvironment", active: false);
            Transform s = scene.transform;
            SimpleGameEnvironment env = scene.AddComponent<SimpleGameEnvironment>();
            // The spawn point is 100 units up. This matches the height of the ground fragment and
            // the destroyer, and sits 120 units above the ground at -20.
            Set(env, "_playerSpawnPosition", Go("playerSpawn", s, new Vector3(0f, 100f, 0f)).transform);

            GameObject ground = Go("ground", s, new Vector3(0f, -20f, 0f), "Ground");
            ground.AddComponent<BoxCollider>().size = new Vector3(4000f, 2f, 4000f);
            // GetPlayerJetForGame tags the spawned jet "Player", which is the tag this follower
            // and the destroyer's follower target. Here the X and Y flags are switched off.
            Add<FollowToTarget>(ground, ("targetTag", "Player"), ("X", false), ("Y", false));

            GameObject fragment = Go("groundFragment", s, new Vector3(0f, 100f, 1500f));
            fragment.AddComponent<BoxCollider>().size = new Vector3(400f, 200f, 10f);
            // The fragment sits 1500 units ahead of spawn and is given a relocation of 3000 units
            // along Z.
            Add<GroundFragmentRelocation>(fragment, ("relocationVector", new Vector3(0f, 0f, 3000f)));

            GameObject destroyer = Go("destroyer", s, new Vector3(0f, 100f, -400f), "Destroyer");
            destroyer.AddComponent<BoxCollider>().size = new Vector3(600f, 400f, 10f);
            // Placed 400 units behind the spawn point, with a follow offset of -400 on Z.
            Add<FollowToTarget>(destroyer, ("targetTag", "Player"), ("offset", new Vector3(0f, 0f, -400f)));

            Go("cloudSphere", s).AddComponent<CloudSpereRotator>();
            GameObject clouds = Go("cloudsNearCamera", s, new Vector3(0f, 30f, 0f));
            clouds.AddComponent<AttachToCamera>();
            clouds.AddComponent<AdditionalEffect>();
            Go("playerLight", s).AddComponent<AttachToPlayer>();
            // Activation comes last so every follower and attachment component wakes with its
            // fields set.
            scene.SetActive(true);
        }
    }
}
