using System;
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;


public class PursuitGameMode : AbstractComponentGameMode
{
    private PlayerJetController playerJetController;
    private JetConfigurator playerJetConfig;
    private PlayerJetInputController playerJetInputController;
    private bool wasInitialized = false;
    private bool isPlaying = false;
    private bool isPaused = false;

    [SerializeField]
    private int startDelay = 3;
    [SerializeField]
    private float spawnTime = 5f;
    [SerializeField]
    private float spawnDistanceMin = 900f;
    [SerializeField]
    private float spawnDistanceMax = 1200f;
    [SerializeField]
    private List<EnemyJetController> targetPlanePrefabs;
    [SerializeField]
    private List <ScoreOnDistance> scoreOnDistance;

    [SerializeField]
    private float targetPlaneStatsRedution = 0.9f;

    [SerializeField]
    private float scoreAddTimer = 3;
    [SerializeField]
    private int scoreForKm = 100;

    [SerializeField]
    private float maxDistanceToTargetAheadKM = 2;
    [SerializeField]
    private float maxDistanceToTargetBehindKM = 8;
    [SerializeField]
    private float warningDistanceToTargetBehindKM = 6;
    [SerializeField]
    private float closeDistanceToTargetBehindKM = 2;

    private Vector3 startPosition;
    private float startTime;
    private float endTime;

    private int fixedKM;
    private float scoreTimer = 0f;

    private float longDistTime = 0;
    private float middleDistTime = 0;
    private float shortDistTime = 0;

    private DistanceToTarget currentDistance;

    private EnemyJetController targetPlaneController;

    #region Events

    /// <summary>
    /// Vyvolá se pri spawnu target planu.
    /// </summary>
    public event Action<EnemyJetController> OnTargetPlaneSpawn = delegate { };

    /// <summary>
    /// Vyvolá se pri zmene vzdálenosti od target planu.
    /// </summary>
    public event Action<DistanceToTarget> OnDistanceChange = delegate { };

    #endregion

    #region Inner Structs, Enums

    /// <summary>
    /// Vzdálenost ke target planu.
    /// </summary>
    public enum DistanceToTarget
    {
        Close,
        Normal,
        TooFar,
        Ahead
    }

    /// <summary>
    /// Struktura obsahující informace o bodech dle vzdálenosti za aktuálním kolem.
    /// </summary>
    [Serializable]
    public struct ScoreOnDistance
    {
        public float maxDist;
        public int score;
    }

    #endregion

    #region GameMode

    private void Update()
    {
        if (isPlaying)
        {
            DistanceCheck();
        }
    }

    /// <summary>
    /// Ukončí mode a přidá odměny.
    /// </summary>
    public override void ExitGame()
    {
        if (isPlaying)
        {
            // Unpausing first restores Time.timeScale to 1. Otherwise the scene would stay frozen
            // after the mode ends.
            if (isPaused)
                PauseOnOff();

            endTime = Time.time;

            // isPlaying is cleared before rewards and coroutine shutdown, so the score loop and
            // DistanceCheck stop, and a second call does nothing. Rewards are therefore added at
            // most once.
            isPlaying = false;
            gameWasFinised = true;

            AddRewardsToPlayer();

            StopAllCoroutines();

            if (GetPlayerJetInputController() != null)
                GetPlayerJetInputController().enabled = false;
            if (GetPlayerJetController() != null)
            {
                GetPlayerJetController().StopHorMove();
                GetPlayerJetController().StopVertMove();
            }
            OnGameExitEventCall();
        }
    }

    /// <summary>
    /// Ukončí game mode a vyhodnotí výkon + přidá odměny.
    /// </summary>
    public override void GameOver()
    {
        if (isPlaying)
        {
            if (isPaused)
                PauseOnOff();

            endTime = Time.time;

            // Player death, the distance limits and ExitGame can all arrive here. The isPlaying
            // guard makes every call after the first a no-op.
            isPlaying = false;
            gameWasFinised = true;

            AddRewardsToPlayer();

            StopAllCoroutines();

            if (GetPlayerJetInputController() != null)
                GetPlayerJetInputController().enabled = false;
            if (GetPlayerJetController() != null)
            {
                GetPlayerJetController().StopHorMove();
                GetPlayerJetController().StopVertMove();
            }

            OnGameOverEventCall();
        }
    }

    /// <summary>
    /// Vrací JetConfigurator hráčova jetu, na kterém probíhá this mode.
    /// </summary>
    public override JetConfigurator GetPlayerJetConfig()
    {
        // The component is fetched once and cached. Unity's overloaded null check refetches it if
        // the cached one was destroyed.
        if (playerJetConfig == null)
        {
            playerJetConfig = playerJet.GetComponent<JetConfigurator>();
        }
        return playerJetConfig;
    }

    /// <summary>
    /// Vrací PlayerJetController hráčova jetu, na kterém probíhá this mode.
    /// </summary>
    public override PlayerJetController GetPlayerJetController()
    {
        if (playerJetController == null)
        {
            playerJetController = playerJet.GetComponent<PlayerJetController>();
        }
        return playerJetController;
    }

    /// <summary>
    /// Vrací PlayerJetInputController hráčova jetu, na kterém probíhá this mode.
    /// </summary>
    public override PlayerJetInputController GetPlayerJetInputController()
    {
        if (playerJetInputController == null)
        {
            playerJetInputController = playerJet.GetComponent<PlayerJetInputController>();
        }
        return playerJetInputController;
    }

    /// <summary>
    /// Pokusí se inicializovat game mode.
    /// </summary>
    /// <param name="env">Instanční game environment, ve kterém tento mode probíhá.</param>
    public override void Initialize(AbstractGameEnvironment env)
    {
        if (!wasInitialized)
        {
            // Fails before the player jet or UI is created, leaving the mode uninitialized.
            if (targetPlanePrefabs == null || targetPlanePrefabs.Count == 0)
            {
                throw new ArgumentNullException("Can't initialize Pursuit game mode without any target planes.");
            }

            currentEnv = env;

            //Spawn hrace
            playerJet = Managers.gameInstancesManager.GetPlayerJetForGame(Managers.playerManager.selectedJet, mode);
            playerJet.transform.position = env.playerSpawnPosition.position;
            playerJet.transform.rotation = env.playerSpawnPosition.rotation;
            // The mode leaves the player's input disabled until the countdown ends, which
            // StartGameCoroutine does.
            GetPlayerJetController().VertMove(0.3f, 1f);

            //Nastaveni kamery
            Managers.gameInstancesManager.AttachCameraToPlayerJet(GetPlayerJetController());

            //Zapnuti HUDu
            if (gameModeUI != null)
            {
                AbstractGameUIController newUI = Instantiate(gameModeUI);
                newUI.SetGameModeInstance(this);
                newUI.Initialize();
            }

            //Vypnuti ovladani
            GetPlayerJetInputController().enabled = false;

            wasInitialized = true;

            //Pripravy score
            scoreTimer = 0;

            //Prirazeni listeneru
            GetPlayerJetController().OnPlayerDead += delegate { GameOver(); };

            //Start timeru a odpocet
            StartGame();
        }
    }

    /// <summary>
    /// Začne this game mode.
    /// </summary>
    protected override void StartGame()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            startTime = Time.time;

            StartCoroutine(StartGameCoroutine());
        }
        else
        {
            Debug.Log("Already playing.");
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Odpočítá sekundy a začne hru.
    /// </summary>
    private IEnumerator StartGameCoroutine()
    {
        // Delay pro nastaveni nove pozice a rotace hracova jetu GameEnvironmnetem.
        yield return new WaitForSeconds(1);

        //Odpocet
        for (int i = startDelay; i > 0; i--)
        {
            SendStartTimer(i);
            yield return new WaitForSeconds(1);
        }

        startPosition = playerJet.transform.position;
        // Reset here so the measured game time excludes the one-second settle delay and the
        // countdown. StartGame set it earlier only so the value is valid during the countdown.
        startTime = Time.time;

        GetPlayerJetInputController().enabled = true;
        GetPlayerJetInputController().SaveStartAngles();

        StartCoroutine(SpawnTargetPlaneCoroutine());
        StartCoroutine(DistanceScoreCoroutine());

        OnGameStartedEventCall();
    }
    #endregion

    #region Other

    /// <summary>
    /// Vrátí true pokud se hraje.
    /// </summary>
    public override bool IsPlaying()
    {
        return isPlaying;
    }

    /// <summary>
    /// Vrací dobu trvani hry.
    /// </summary>
    public override float GetInGameTime()
    {
        if (isPlaying)
            return Time.time - startTime;
        else
            return endTime - startTime;
    }

    /// <summary>
    /// Vrací urazenou vzdalenost od startu.
    /// </summary>
    public override float GetDistanseKm()
    {
        // Measured along the jet's current heading from startPosition, so turning changes the
        // result without any movement. startPosition is unset until the countdown finishes.
        Plane plane = new Plane(playerJet.transform.forward, startPosition);
        float distance = plane.GetDistanceToPoint(playerJet.transform.position);
        return GetPlayerJetConfig().UnitToKm(distance);
    }

    /// <summary>
    /// Pozastaví hru.
    /// </summary>
    public override void PauseOnOff()
    {
        if (isPaused)
        {
            isPaused = false;
            // Time.timeScale 0 also stops Time.deltaTime, so the distance timers and scoreTimer do
            // not advance while paused.
            Time.timeScale = 1;
            OnUnpauseEventCall();
        }
        else
        {
            isPaused = true;
            Time.timeScale = 0;
            OnPauseEventCall();
        }
        return;
    }

    public override bool IsPaused()
    {
        return isPaused;
    }

    #endregion

    #region Target Planes

    /// <summary>
    /// Doba pro dalši spawn.
    /// </summary>
    private IEnumerator SpawnTargetPlaneCoroutine()
    {
        // Only one target is spawned per game. The isPlaying check skips the spawn if the game
        // ended during the wait.
        yield return new WaitForSeconds(spawnTime);
        if (isPlaying)
            SpawnTargetPlane();
    }

    /// <summary>
    /// Založí spawn target planu.
    /// </summary>
    private void SpawnTargetPlane()
    {
        //Pozice spawnu
        Vector3 pos = playerJet.transform.position + playerJet.transform.forward * UnityEngine.Random.Range(spawnDistanceMin, spawnDistanceMax);
        Quaternion rot = playerJet.transform.rotation;

        //Výběr Target planu
        int index = UnityEngine.Random.Range(0, targetPlanePrefabs.Count);

        // Pouziti poolingu z Lean frameworku
        // https://assetstore.unity.com/packages/tools/utilities/lean-pool-7975
        targetPlaneController = LeanPool.Spawn(targetPlanePrefabs[index], pos, rot);

        //Nastaveni jetu
        targetPlaneController.mode = mode;
        targetPlaneController.anchorPoint = GetPlayerJetController().anchorPoint;
        targetPlaneController.minSpeed = GetPlayerJetController().minSpeed * targetPlaneStatsRedution;
        targetPlaneController.maxSpeed = GetPlayerJetController().maxSpeed * targetPlaneStatsRedution;
        targetPlaneController.currentSpeed = GetPlayerJetController().currentSpeed * targetPlaneStatsRedution;
        // Acceleration and deceleration get an extra 0.6 factor. With the default 0.9 reduction, a
        // player value of 10 becomes 10 × 0.9 × 0.6 = 5.4.
        targetPlaneController.aceleration = GetPlayerJetController().aceleration * targetPlaneStatsRedution * 0.6f;
        targetPlaneController.deceleration = GetPlayerJetController().deceleration * targetPlaneStatsRedution * 0.6f;
        targetPlaneController.verticalMobilitySpeed = 1f;
        targetPlaneController.horizontalMobilitySpeed = 1f;

        OnTargetPlaneSpawn(targetPlaneController);
    }

    /// <summary>
    /// Vrací vzdálenost k Target planu v km nebo 0 pokud neexistuje.
    /// </summary>
    public float GetDistanseToTargetKm()
    {
        // 0 is also a legitimate reading for a target level with the player, so callers cannot
        // tell it apart from "no target".
        if (targetPlaneController != null)
        {
            Plane plane = new Plane(playerJet.transform.forward, playerJet.transform.position);
            float distance = plane.GetDistanceToPoint(targetPlaneController.gameObject.transform.position);
            return GetPlayerJetConfig().UnitToKm(distance);
        }
        return 0;
    }

    #endregion

    #region Score

    /// <summary>
    /// Přičítání bodů za vykonanou vzdálenost.
    /// </summary>
    private IEnumerator DistanceScoreCoroutine()
    {
        fixedKM = 0;

        while (isPlaying)
        {
            // Whole kilometres only, so partial progress scores nothing until the next kilometre
            // boundary. If the distance shrinks, km - fixedKM is negative and score is taken away.
            int km = (int)GetDistanseKm();

            score += (km - fixedKM) * scoreForKm;

            fixedKM = km;

            yield return null;
        }
    }
    #endregion

    #region Distance Control

    /// <summary>
    /// Metoda spouštějící se v UPDATE, ověřuje a udržuje aktuální vzdálenost hráče od targetPlaneController, 
    /// na jejímž základě se invokuje událost OnDistanceChange a prověřuje se vzdálenost hráče od 
    /// target cíle, pokud je hráč dostatečně blízko udělují se body.
    /// </summary>
    private void DistanceCheck()
    {
        if (targetPlaneController != null)
        {
            //Vypocet vzdalenosti
            float distancekm = GetDistanseToTargetKm();

            // The distance is signed along the player's current forward axis: positive when the
            // target lies on the side the player faces, negative otherwise. Zero counts as the
            // non-negative branch.
            if (distancekm >= 0f)
            {
                // PRIDANI SCORE + ZAVOLANI Eventu podle vzdalenosti
                if (distancekm > scoreOnDistance[0].maxDist)
                {
                    //Target plane je daleko
                    scoreTimer = 0;
                }
                else
                {
                    // At exactly scoreOnDistance[0].maxDist no tier matches, so score stays 0
                    // while the timer still runs.
                    int score = 0;

                    if (distancekm < scoreOnDistance[0].maxDist)
                    {
                        //Target plane v dosahu bodu
                        score = scoreOnDistance[0].score;
                        // The tiers are nested, so a frame within the closest range adds time to
                        // all three counters, not only shortDistTime.
                        longDistTime += Time.deltaTime;
                    }
                    if (distancekm < scoreOnDistance[1].maxDist)
                    {
                        //Target plane stredne vzdalen
                        score = scoreOnDistance[1].score;
                        middleDistTime += Time.deltaTime;
                    }
                    if (distancekm < scoreOnDistance[2].maxDist)
                    {
                        //Target plane kousek za vami
                        score = scoreOnDistance[2].score;
                        shortDistTime += Time.deltaTime;
                    }

                    // The timer stops growing once it reaches scoreAddTimer. If no score is due at
                    // that moment, it stays at the threshold and the next scoring frame pays out
                    // at once.
                    if (scoreTimer >= scoreAddTimer)
                    {
                        if (score > 0)
                        {
                            this.score += score;

                            //Vyvolání eventu
                            OnBonusScoreReceivedEventCall(score);

                            scoreTimer = 0;
                        }
                    }
                    else
                    {
                        scoreTimer += Time.deltaTime;
                    }
                }

                //DISTANCE CONTROL - ZAVOLANI Eventu podle vzdalenosti
                if (distancekm > maxDistanceToTargetBehindKM)
                {
                    GameOver();
                }
                else if (distancekm > warningDistanceToTargetBehindKM)
                {
                    if (currentDistance != DistanceToTarget.TooFar)
                    {
                        currentDistance = DistanceToTarget.TooFar;
                        OnDistanceChange(currentDistance);
                    }
                }
                else if (distancekm > closeDistanceToTargetBehindKM)
                {
                    if (currentDistance != DistanceToTarget.Normal)
                    {
                        currentDistance = DistanceToTarget.Normal;
                        OnDistanceChange(currentDistance);
                    }
                }
                else if (currentDistance != DistanceToTarget.Close)
                {
                    currentDistance = DistanceToTarget.Close;
                    OnDistanceChange(currentDistance);
                }
            }
            else
            {
                //Target Plane líte před hráčem
                if (currentDistance != DistanceToTarget.Ahead)
                {
                    currentDistance = DistanceToTarget.Ahead;
                    OnDistanceChange(currentDistance);
                }
                // While the target is on the negative side, scoring pauses and the timer restarts
                // from zero when it comes back.
                scoreTimer = 0;

                //DISTANCE CONTROL - ZAVOLANI Eventu podle vzdalenosti
                if (distancekm < -maxDistanceToTargetAheadKM)
                {
                    GameOver();
                }
            }
        }
    }


    #endregion

    /// <summary>
    /// Vrací samostatné odměny za celý tento mode.
    /// Odměny slouží pouze informativně a jsou již přidány do profilu hráče.
    /// </summary>
    public override List<Rewards> GetRewardsForGame()
    {
        List<Rewards> rewards = new List<Rewards>()
        {
            new Rewards("Score", score.ToString(), (int)(score * 0.40f))
        };

        return rewards;
    }

    private void AddRewardsToPlayer()
    {
        List<Rewards> rewards = GetRewardsForGame();
        foreach (Rewards r in rewards)
        {
            Managers.playerManager.AddCoins(r.coins);
        }

        Managers.achievementsManager.ReportScore(score);
    }
}
