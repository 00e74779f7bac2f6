/*
 * Runs a timed ring-flying round. Initialize places the player jet, attaches the camera, creates
 * the HUD and starts a countdown with the controls off. When the countdown ends, the controls come
 * on, the timer runs, and coroutines spawn pooled rings ahead of the jet and add score for each
 * whole kilometre flown. The round ends when time runs out, when the player dies (both through
 * GameOver) or through ExitGame. Each of these goes through EndGame, which acts once per round,
 * pays coins from the score and stops all coroutines and the jet's controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;

public class AirRingsGameMode : AbstractComponentGameMode
{
    private PlayerJetController playerJetController;
    private JetConfigurator playerJetConfig;
    private PlayerJetInputController playerJetInputController;
    private bool wasInitialized = false;
    private bool isPlaying = false;
    private bool isPaused = false;
    /// <summary>
    /// isPlaying is set when StartGame runs, but isTimerRunning only after the countdown, so
    /// TimeLeft doesn't fall during the countdown.
    /// </summary>
    private bool isTimerRunning = false;

    [SerializeField]
    private int startDelay = 3;
    [SerializeField]
    private float timeLimit = 60f;
    [SerializeField]
    private int scoreForKm = 100;

    [SerializeField]
    private AirRingController ringPrefab;
    [SerializeField]
    private float ringSpawnTime = 3f;
    [SerializeField]
    private float ringSpawnDistance = 1000f;

    private Vector3 startPosition;
    private float startTime;
    private float endTime;

    /// <summary>
    /// Whole kilometres already paid for; DistanceScoreCoroutine adds score only for the
    /// difference.
    /// </summary>
    private int fixedKM;

    #region Properties

    /// <summary>
    /// Seconds left until the end of the game.
    /// </summary>
    public float TimeLeft { get; private set; }

    #endregion

    #region GameMode

    private void Update()
    {
        if (isPlaying && isTimerRunning)
        {
            TimeLeft -= Time.deltaTime;

            // Clamping keeps TimeLeft from being read as negative. GameOver ends the round, which
            // clears isTimerRunning, so this branch fires once.
            if (TimeLeft <= 0f)
            {
                TimeLeft = 0f;
                GameOver();
            }
        }
    }

    /// <summary>
    /// Ends the mode and adds the rewards.
    /// </summary>
    public override void ExitGame()
    {
        // OnGameExit is raised only when EndGame actually ended a running round, so repeated or
        // late calls raise nothing.
        if (EndGame())
        {
            OnGameExitEventCall();
        }
    }

    /// <summary>
    /// Ends the mode, evaluates it and adds the rewards.
    /// </summary>
    public override void GameOver()
    {
        if (EndGame())
        {
            OnGameOverEventCall();
        }
    }

    /// <summary>
    /// Stops the game, adds the rewards and stops the player's controls; false when not playing.
    /// </summary>
    private bool EndGame()
    {
        if (!isPlaying)
        {
            return false;
        }

        // Unpausing first restores Time.timeScale to 1 and raises OnUnpause, so the scene isn't
        // left frozen after the round ends.
        if (isPaused)
            PauseOnOff();

        endTime = Time.time;

        isPlaying = false;
        isTimerRunning = false;
        // Set on exit as well as on game over.
        gameWasFinised = true;

        AddRewardsToPlayer();

        // Stops the countdown, ring-spawn and distance-score coroutines. The coins were already
        // computed from the score as it stood just before this.
        StopAllCoroutines();

        if (GetPlayerJetInputController() != null)
            GetPlayerJetInputController().enabled = false;
        if (GetPlayerJetController() != null)
        {
            GetPlayerJetController().StopHorMove();
            GetPlayerJetController().StopVertMove();
        }
        return true;
    }

    /// <summary>
    /// Each of these three getters looks up its component on playerJet on first use and caches it,
    /// so they need Initialize to have set playerJet.
    /// </summary>
    public override JetConfigurator GetPlayerJetConfig()
    {
        if (playerJetConfig == null)
        {
            playerJetConfig = playerJet.GetComponent<JetConfigurator>();
        }
        return playerJetConfig;
    }

    public override PlayerJetController GetPlayerJetController()
    {
        if (playerJetController == null)
        {
            playerJetController = playerJet.GetComponent<PlayerJetController>();
        }
        return playerJetController;
    }

    public override PlayerJetInputController GetPlayerJetInputController()
    {
        if (playerJetInputController == null)
        {
            playerJetInputController = playerJet.GetComponent<PlayerJetInputController>();
        }
        return playerJetInputController;
    }

    /// <summary>
    /// Tries to initialize the game mode.
    /// </summary>
    /// <param name="env">Game environment instance this mode runs in.</param>
    public override void Initialize(AbstractGameEnvironment env)
    {
        // Only the first call does anything; later calls return silently.
        if (!wasInitialized)
        {
            if (ringPrefab == null)
            {
                throw new ArgumentNullException("Can't initialize AirRings game mode without ring prefab.");
            }

            currentEnv = env;

            //Player spawn
            playerJet = Managers.gameInstancesManager.GetPlayerJetForGame(Managers.playerManager.selectedJet, mode);
            playerJet.transform.position = env.playerSpawnPosition.position;
            playerJet.transform.rotation = env.playerSpawnPosition.rotation;
            GetPlayerJetController().VertMove(0.3f, 1f);

            //Camera
            Managers.gameInstancesManager.AttachCameraToPlayerJet(GetPlayerJetController());

            //HUD
            if (gameModeUI != null)
            {
                AbstractGameUIController newUI = Instantiate(gameModeUI);
                newUI.SetGameModeInstance(this);
                newUI.Initialize();
            }

            //Controls off
            GetPlayerJetInputController().enabled = false;

            wasInitialized = true;

            //Time limit
            TimeLeft = timeLimit;

            //Listeners
            GetPlayerJetController().OnPlayerDead += delegate { GameOver(); };

            //Countdown and start
            StartGame();
        }
    }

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
    /// Counts the seconds down and starts the game.
    /// </summary>
    private IEnumerator StartGameCoroutine()
    {
        // Delay for the game environment to set the player jet position and rotation.
        yield return new WaitForSeconds(1);

        //Countdown
        for (int i = startDelay; i > 0; i--)
        {
            SendStartTimer(i);
            yield return new WaitForSeconds(1);
        }

        startPosition = playerJet.transform.position;
        // Reset here, so GetInGameTime counts from the end of the countdown; during the countdown
        // it counts from StartGame.
        startTime = Time.time;

        GetPlayerJetInputController().enabled = true;
        GetPlayerJetInputController().SaveStartAngles();

        isTimerRunning = true;

        StartCoroutine(SpawnRingsCoroutine());
        StartCoroutine(DistanceScoreCoroutine());

        OnGameStartedEventCall();
    }

    #endregion

    #region Other

    public override bool IsPlaying()
    {
        return isPlaying;
    }

    public override float GetInGameTime()
    {
        if (isPlaying)
            return Time.time - startTime;
        else
            return endTime - startTime;
    }

    public override float GetDistanseKm()
    {
        // The plane passes through startPosition but faces the jet's current forward, so turning
        // changes the value. A jet 50 units ahead of that plane gives 50 before conversion, and
        // one behind it gives a negative number.
        Plane plane = new Plane(playerJet.transform.forward, startPosition);
        float distance = plane.GetDistanceToPoint(playerJet.transform.position);
        return GetPlayerJetConfig().UnitToKm(distance);
    }

    public override void PauseOnOff()
    {
        if (isPaused)
        {
            isPaused = false;
            // WaitForSeconds and Time.deltaTime follow Time.timeScale, so the timer, the countdown
            // and ring spawning halt while it is 0.
            Time.timeScale = 1;
            OnUnpauseEventCall();
        }
        else
        {
            isPaused = true;
            Time.timeScale = 0;
            OnPauseEventCall();
        }
    }

    public override bool IsPaused()
    {
        return isPaused;
    }

    #endregion

    #region Rings

    /// <summary>
    /// Spawns a ring ahead of the player every ringSpawnTime seconds.
    /// </summary>
    private IEnumerator SpawnRingsCoroutine()
    {
        // The first ring appears at once and the rest every ringSpawnTime seconds, until the round
        // ends.
        while (isPlaying)
        {
            SpawnRing();
            yield return new WaitForSeconds(ringSpawnTime);
        }
    }

    private void SpawnRing()
    {
        PlayerJetController jet = GetPlayerJetController();

        Plane plane = new Plane(playerJet.transform.forward, jet.anchorPoint.position);
        float distance = plane.GetDistanceToPoint(playerJet.transform.position);

        // Depth is measured from the anchor. A jet 200 units ahead of it with ringSpawnDistance
        // 1000 puts the ring 1200 units ahead of the anchor, then offsets it randomly within the
        // jet's maximum horizontal and vertical deviation.
        Vector3 pos = jet.anchorPoint.position + playerJet.transform.forward * (distance + ringSpawnDistance);
        pos += playerJet.transform.right * UnityEngine.Random.Range(-jet.MaxHorDeviation, jet.MaxHorDeviation);
        pos += playerJet.transform.up * UnityEngine.Random.Range(-jet.MaxVertDeviation, jet.MaxVertDeviation);
        Quaternion rot = playerJet.transform.rotation;

        // Lean pool
        LeanPool.Spawn(ringPrefab, pos, rot);
    }

    #endregion

    #region Score

    /// <summary>
    /// Adds the score for the distance flown.
    /// </summary>
    private IEnumerator DistanceScoreCoroutine()
    {
        fixedKM = 0;

        while (isPlaying)
        {
            // Truncation means a partial kilometre scores nothing yet. Falling back from 3 to 2 km
            // gives (2 - 3) * 100 = -100 with the default scoreForKm.
            int km = (int)GetDistanseKm();

            score += (km - fixedKM) * scoreForKm;

            fixedKM = km;

            yield return null;
        }
    }

    #endregion

    /// <summary>
    /// Rewards for the whole game; they are already added to the player profile.
    /// </summary>
    public override List<Rewards> GetRewardsForGame()
    {
        // Coins are 40% of the score, truncated, so a score of 1234 gives 493.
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

        // Reports the score itself, not the coins.
        Managers.achievementsManager.ReportScore(score);
    }
}
