/*
 * Runs an endless survival round for the player's jet. Initialize checks the three enemy prefab
 * lists, places the jet at the environment's spawn point, attaches the camera, builds the UI,
 * hooks death and dodge scoring, and then starts the game. After a countdown, two coroutines run
 * side by side: one turns distance flown into score, and the other counts down three spawn timers
 * and pulls forward, side and back attackers from LeanPool up to a cap for each kind. Handlers on
 * each spawned plane update the score, the live counts and the timers. GameOver and ExitGame stop
 * play, pay out coins from the score, and raise their events.
 */
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;

using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SurvivalGameMode : AbstractComponentGameMode
{
    // FIELDS
    private PlayerJetController playerJetController;
    private JetConfigurator playerJetConfig;
    private PlayerJetInputController playerJetInputController;

    // INTERNAL
    private bool wasInitialized;
    private bool isPlaying;
    private bool isPaused;

    private Vector3 startPosition;
    private float startTime;
    private float endTime;

    /// <summary>
    /// Number of one-second countdown ticks sent to the UI after the initial 1.1 s wait.
    /// </summary>
    [SerializeField] private int startDelay = 3;

    // Aircrafts
    [SerializeField] private List<EnemyJetController> forwardAttackerJetPrefabs;
    [SerializeField] private List<EnemyJetController> sideAttackerJetPrefabs;
    [SerializeField] private List<EnemyJetController> backAttackerJetPrefabs;
    [SerializeField] private GameObject enemyMissile;

    /// <summary>
    /// Offsets along the player's forward axis, added to the anchor point plus the distance flown;
    /// negative values put the spawn behind the anchor along that axis.
    /// </summary>
    [SerializeField] private float spawnDistForward = -50f;
    [SerializeField] private float spawnDistSide = -30f;
    [SerializeField] private float spawnDistBack = -250f;

    /// <summary>
    /// Offset applied to the player's normalized position before it is used as a Lerp parameter;
    /// for a player at 0.2 with delta 0.4, 0.2 - 0.4 is negative, so 0.6 is used, and Lerp(-max,
    /// max, 0.6) gives 0.2 × max.
    /// </summary>
    [SerializeField] private float spawnDelta = 0.4f;
    /// <summary>
    /// Back attackers take a horizontal target of 0.5 plus or minus this value, so with 0.3 they
    /// alternate between 0.8 and 0.2.
    /// </summary>
    [SerializeField] private float spawnBackDelta = 0.3f;

    /// <summary>
    /// Each spawn timer counts down by frame time; a plane of that kind spawns once it reaches zero
    /// or less and its live count is below the cap.
    /// </summary>
    private float spawmTimerForward;
    [SerializeField] private float spawnTimeForward = 5f;
    [SerializeField] private int maxForwardEnemiesCount = 1;

    private int curForwardEnemiesCount;

    private float spawmTimerSide;
    [SerializeField] private float spawnTimeSide = 8f;
    [SerializeField] private int maxSideEnemiesCount = 1;

    private int curSideEnemiesCount;

    private float spawmTimerBack;
    [SerializeField] private float spawnTimeBack = 12f;
    [SerializeField] private int maxBackEnemiesCount = 2;

    private int curBackEnemiesCount;

    /// <summary>
    /// Flips between 1 and -1 on each back spawn to alternate the side of the offset.
    /// </summary>
    private int signBackDelta = 1;

    /// <summary>
    /// Passed to each back attacker's input controller as the range for its missile launch timing.
    /// </summary>
    [SerializeField] private int maxEnemyRocketLaunchTime = 10;
    [SerializeField] private int minEnemyRocketLaunchTime = 5;

    // RESULTS
    [SerializeField] private int scoreForKm = 200;
    [SerializeField] private int scoreForDodge = 500;
    [SerializeField] private int scoreForKill = 500;
    [SerializeField] private int scoreForKillWithMachineGun = 1000;

    /// <summary>
    /// Whole kilometres already turned into score, so each frame adds only the difference.
    /// </summary>
    private int fixedKM;

    [SerializeField] private List<string> killMessages;
    [SerializeField] private List<Color> killMessagesColors;

    [SerializeField] private List<string> dodgeMessages;
    [SerializeField] private List<Color> dodgeMessagesColors;



    // PROPERTIES
    public List<GameObject> enemies { get; private set; }


    public List<GameObject> missiles { get; private set; }

    private Transform Cam;

    public Transform Camera => Cam;

    // METHODS

    public override void ExitGame()
    {
        if (isPlaying)
        {
            // Unpausing first puts Time.timeScale back to 1 before play stops.
            if (isPaused)
            {
                PauseOnOff();
            }
            
            // Freezes the value reported by GetInGameTime.
            endTime = Time.time;
            isPlaying = false;
            gameWasFinised = true;

            // The isPlaying guard means coins are paid at most once per round, whichever of
            // ExitGame or GameOver runs first.
            AddRewardsToPlayer();

            // Stops the countdown, spawn and distance coroutines started on this component.
            StopAllCoroutines();

            if (GetPlayerJetInputController() != null)
            {
                GetPlayerJetInputController().enabled = false;
            }

            if (GetPlayerJetController() != null)
            {
                GetPlayerJetController().StopHorMove();
                GetPlayerJetController().StopVertMove();
            }

            OnGameExitEventCall();
        }
    }

    public override void GameOver()
    {
        // Same teardown as ExitGame; only the raised event differs.
        if (isPlaying)
        {
            if (isPaused)
            {
                PauseOnOff();
            }

            endTime = Time.time;
            isPlaying = false;
            gameWasFinised = true;

            AddRewardsToPlayer();

            StopAllCoroutines();

            if (GetPlayerJetInputController() != null)
            {
                GetPlayerJetInputController().enabled = false;
            }

            if (GetPlayerJetController() != null)
            {
                GetPlayerJetController().StopHorMove();
                GetPlayerJetController().StopVertMove();
            }
           

            OnGameOverEventCall();
        }
    }

    public override JetConfigurator GetPlayerJetConfig()
    {
        // Lazily cached from playerJet, which is assigned in Initialize, so these getters need
        // Initialize to have run.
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

    public override void Initialize(AbstractGameEnvironment env)
    {
        // One-shot setup; later calls with another environment do nothing.
        if (wasInitialized == false)
        {
            // Each list needs at least one prefab because spawning picks a random index over its
            // count.
            if (backAttackerJetPrefabs == null || backAttackerJetPrefabs.Count == 0)
            {
                throw new System.ArgumentNullException("Can't initialize Survival game mode without any backAttacker planes.");
            }
            if (forwardAttackerJetPrefabs == null || forwardAttackerJetPrefabs.Count == 0)
            {
                throw new System.ArgumentNullException("Can't initialize Survival game mode without any forwardAttacker planes.");
            }
            if (sideAttackerJetPrefabs == null || sideAttackerJetPrefabs.Count == 0)
            {
                throw new System.ArgumentNullException("Can't initialize Survival game mode without any sideAttacker planes.");
            }

            currentEnv = env;

            playerJet = Managers.gameInstancesManager.GetPlayerJetForGame(Managers.playerManager.selectedJet,mode);
            
            playerJet.transform.position = env.playerSpawnPosition.position;
            playerJet.transform.rotation = env.playerSpawnPosition.rotation;

            GetPlayerJetController().VertMove(0.3f, 1f);

            Cam = Managers.gameInstancesManager.AttachCameraToPlayerJet(GetPlayerJetController()).transform;
            GetPlayerJetController().InitCams(Cam);

            // Init game mode canvas with common parameters
            if (gameModeUI != null)
            {
                AbstractGameUIController canvas = Instantiate(gameModeUI);
                canvas.SetGameModeInstance(this);
                canvas.Initialize();
            }

            // Input stays off until the countdown coroutine turns it on.
            GetPlayerJetInputController().enabled = false;
            wasInitialized = true;

            GetPlayerJetController().OnPlayerDead += () => { GameOver(); };

            // A dodge adds scoreForDodge to the score and raises the bonus and special-message
            // events.
            GetPlayerJetController().OnMissileDodge += () =>
            {
                score += scoreForDodge;

                OnBonusScoreReceivedEventCall(scoreForDodge);
             
                int index = Random.Range(0, dodgeMessages.Count);
                OnSpecialMessageReceivedEventCall(GameModeSpecialEvents.misilleDodge);
            };

            StartGame();
        }
    }

    protected override void StartGame()
    {
        if (isPlaying == false)
        {
            isPlaying = true;
            // startTime is set here and set again after the countdown, so in-game time does not
            // include the countdown.
            startTime = Time.time;

            StartCoroutine(StartGameCoroutine());
        }
        else
        {
            Debug.Log("Already playing.");
        }
    }

    private IEnumerator StartGameCoroutine()
    {
        // With startDelay 3, ticks 3, 2 and 1 are sent and play begins about 4.1 s after this
        // starts.
        yield return new WaitForSeconds(1.1f);

        for (int i = startDelay; i > 0; i--)
        {
            SendStartTimer(i);
           
            yield return new WaitForSeconds(1f);
        }
        
        enemies = new List<GameObject>();
        missiles = new List<GameObject>();

        spawmTimerForward = spawnTimeForward;
        spawmTimerSide = spawnTimeSide;
        spawmTimerBack = spawnTimeBack;

        // The start position and the current heading define the plane that GetDistanse measures
        // from.
        startPosition = playerJet.transform.position;
        startTime = Time.time;

        GetPlayerJetInputController().enabled = true;
        GetPlayerJetInputController().SaveStartAngles();

        StartCoroutine(SpawnEnemiesCoroutine());
        StartCoroutine(DistanceScoreCoroutine());

        OnGameStartedEventCall();
    }

    public override bool IsPlaying()
    {
        return isPlaying;
    }

    public override float GetInGameTime()
    {
        // While playing, this is the time since startTime; once the round ends, it is fixed at
        // endTime - startTime.
        if (isPlaying)
        {
            return Time.time - startTime;
        }
        else
        {
            return endTime - startTime;
        }
    }

    public override float GetDistanseKm()
    {
        return GetPlayerJetConfig().UnitToKm(GetDistanse());
    }

    private float GetDistanse()
    {
        // Signed distance from a plane through the start position whose normal is the jet's
        // current forward; it is positive ahead of that plane and negative behind it.
        Plane plane = new Plane(playerJet.transform.forward, startPosition);
        return plane.GetDistanceToPoint(playerJet.transform.position);
    }

    public override void PauseOnOff()
    {
        // Setting Time.timeScale to 0 freezes Time.time, deltaTime and WaitForSeconds waits, so
        // the countdown and spawn timers stop during a pause.
        if (isPaused)
        {
            isPaused = false;
            Time.timeScale = 1f;

            OnUnpauseEventCall();
        }
        else
        {
            isPaused = true;
            Time.timeScale = 0f;

            OnPauseEventCall();
        }
    }

    public override bool IsPaused()
    {
        return isPaused;
    }

    private IEnumerator DistanceScoreCoroutine()
    {
        fixedKM = 0;

        while (isPlaying)
        {
            // Truncated to whole km; at 2.7 km with fixedKM 1, dist is 2 and 200 points are added,
            // and a drop in the whole-km value subtracts points in the same way.
            int dist = (int)GetDistanseKm();

            score += (dist - fixedKM) * scoreForKm;

            fixedKM = dist;

            yield return null;
        }
    }

    private IEnumerator SpawnEnemiesCoroutine()
    {
        while (isPlaying)
        {
            // Spawning is held while the player performs an aerobatic other than Loop, but the
            // timers keep counting down.
            if (GetPlayerJetController().curAerobatic == null || GetPlayerJetController().curAerobatic.aerobatic == Aerobatics.Loop)
            {
                if (spawmTimerForward <= 0 && curForwardEnemiesCount < maxForwardEnemiesCount)
                {
                    SpawnForwardEnemyPlane(spawnDistForward, spawnDelta);
                }

                if (spawmTimerSide <= 0 && curSideEnemiesCount < maxSideEnemiesCount)
                {
                    SpawnSideEnemyPlane(spawnDistSide, spawnDelta);
                }

                if (spawmTimerBack <= 0 && curBackEnemiesCount < maxBackEnemiesCount)
                {
                    SpawnBackEnemyPlane(spawnDistBack, spawnBackDelta);
                }
            }
            

            yield return null;

            // Timers run down after the yield, so they use the time of the frame that just passed.
            spawmTimerForward -= Time.deltaTime;
            spawmTimerSide -= Time.deltaTime;
            spawmTimerBack -= Time.deltaTime;
        }

    }

    private void SpawnForwardEnemyPlane(float dist, float delta)
    {
        // Falls back to the other side when subtracting would go below 0; the result is not
        // clamped above 1.
        float spawnHorPos = GetPlayerJetController().GetHorizontalPosition() - delta;

        if (spawnHorPos < 0)
        {
            spawnHorPos = GetPlayerJetController().GetHorizontalPosition() + delta;
        }

        float spawnVertPos = GetPlayerJetController().GetVerticalPositon() - delta;

        if (spawnVertPos < 0)
        {
            spawnVertPos = GetPlayerJetController().GetVerticalPositon() + delta;
        }

        // The base point is the anchor plus dist plus the distance flown, all along the player's
        // forward axis, before the sideways and vertical offsets are added.
        Vector3 targetPlanePosition = GetPlayerJetController().anchorPoint.transform.position + playerJet.transform.forward * dist + playerJet.transform.forward * GetDistanse();

        targetPlanePosition += playerJet.transform.right * Mathf.Lerp(-GetPlayerJetController().MaxHorDeviation, GetPlayerJetController().MaxHorDeviation, spawnHorPos);
        targetPlanePosition += playerJet.transform.up * Mathf.Lerp(-GetPlayerJetController().MaxVertDeviation, GetPlayerJetController().MaxVertDeviation, spawnVertPos);
        Quaternion targetPlaneRotation = playerJet.transform.rotation;

        // If any collider tagged Enemy lies within a 3-unit sphere swept 1000 units forward, the
        // spawn is dropped and the timer is pushed back 2 s.
        foreach (RaycastHit hit in Physics.SphereCastAll(targetPlanePosition, 3f, playerJet.transform.forward, 1000f))
        {
            if (hit.collider.CompareTag("Enemy"))
            {
                spawmTimerForward += 2f;
                return;
            }
        }

        // The int overload of Random.Range excludes the upper bound, so the index stays within the
        // list.
        int planeIndex = Random.Range(0, forwardAttackerJetPrefabs.Count);

        EnemyJetController targetPlaneController = LeanPool.Spawn(forwardAttackerJetPrefabs[planeIndex], targetPlanePosition, targetPlaneRotation);

        targetPlaneController.mode = this.mode;

        targetPlaneController.anchorPoint = GetPlayerJetController().anchorPoint;

        // Forward attackers copy the player's stats with half the minimum speed, 95% of the
        // acceleration and deceleration, and 60% of the mobility.
        targetPlaneController.minSpeed = GetPlayerJetController().minSpeed * 0.5f;
        targetPlaneController.maxSpeed = GetPlayerJetController().maxSpeed;
        targetPlaneController.currentSpeed = GetPlayerJetController().currentSpeed;
        targetPlaneController.aceleration = GetPlayerJetController().aceleration * 0.95f;
        targetPlaneController.deceleration = GetPlayerJetController().deceleration * 0.95f;

        targetPlaneController.verticalMobilitySpeed = GetPlayerJetController().verticalMobilitySpeed * 0.6f;
        targetPlaneController.horizontalMobilitySpeed = GetPlayerJetController().horizontalMobilitySpeed * 0.6f;

        targetPlaneController.MaxHorDeviation = GetPlayerJetController().MaxHorDeviation;
        targetPlaneController.MaxVertDeviation = GetPlayerJetController().MaxVertDeviation;

        targetPlaneController.StopHorMove();
        targetPlaneController.StopVertMove();
        targetPlaneController.ReleaseDrossel();

        // Counts up here and down in OnEnemyDespawn, with a floor of 0, and stays under
        // maxForwardEnemiesCount.
        curForwardEnemiesCount++;
        enemies.Add(targetPlaneController.gameObject);

        targetPlaneController.OnEnemyDead += () =>
        {
            // Removal from enemies on death depends on LoseControl here; the despawn handler
            // removes the plane as well.
            if(targetPlaneController.LoseControl)
            {
                enemies.Remove(targetPlaneController.gameObject);
            }

            // A plane flagged LoosedControl scores scoreForKillWithMachineGun, and any other
            // scores scoreForKill; the bonus events are skipped once the player is dead.
            score += targetPlaneController.LoosedControl ? scoreForKillWithMachineGun: scoreForKill;

            if (!GetPlayerJetController().IsDead)
            {
                OnBonusScoreReceivedEventCall(targetPlaneController.LoosedControl ? scoreForKillWithMachineGun : scoreForKill);

                int index = Random.Range(0, killMessages.Count);
                OnSpecialMessageReceivedEventCall(targetPlaneController.LoosedControl? GameModeSpecialEvents.enemiesRouted: GameModeSpecialEvents.enemyDestroyed);
            }
            // The flag is cleared after scoring so it does not change how a later death of this
            // instance is scored.
            targetPlaneController.LoosedControl = false;
        };

        targetPlaneController.OnEnemyDespawn += () =>
        {
            curForwardEnemiesCount--;
            if (curForwardEnemiesCount < 0)
            {
                curForwardEnemiesCount = 0;
            }

            // A despawn restarts the full spawn interval before another plane of this kind can
            // appear.
            spawmTimerForward = spawnTimeForward;

            enemies.Remove(targetPlaneController.gameObject);
        };

        targetPlaneController.gameObject.GetComponent<EnemyForwardAttackerJetInputController>().SetTarget(GetPlayerJetController());

        // A successful spawn also restarts the interval.
        spawmTimerForward = spawnTimeForward;
    }

    private void SpawnSideEnemyPlane(float dist, float delta)
    {
        float spawnHorPos = GetPlayerJetController().GetHorizontalPosition() - delta;

        if (spawnHorPos < 0)
        {
            spawnHorPos = GetPlayerJetController().GetHorizontalPosition() + delta;
        }

        // Side attackers get only a horizontal offset, and the occupancy check below sweeps 500
        // units instead of 1000.
        Vector3 targetPlanePosition = GetPlayerJetController().anchorPoint.transform.position + playerJet.transform.forward * dist + playerJet.transform.forward * GetDistanse();
        targetPlanePosition += playerJet.transform.right * Mathf.Lerp(-GetPlayerJetController().MaxHorDeviation, GetPlayerJetController().MaxHorDeviation, spawnHorPos);
        Quaternion targetPlaneRotation = playerJet.transform.rotation;

        foreach (RaycastHit hit in Physics.SphereCastAll(targetPlanePosition, 3f, playerJet.transform.forward, 500f))
        {
            if (hit.collider.CompareTag("Enemy"))
            {
                spawmTimerSide += 2f;
                return;
            }
        }

        int planeIndex = Random.Range(0, sideAttackerJetPrefabs.Count);

        EnemyJetController targetPlaneController = LeanPool.Spawn(sideAttackerJetPrefabs[planeIndex], targetPlanePosition, targetPlaneRotation);

        targetPlaneController.mode = this.mode;

        targetPlaneController.anchorPoint = GetPlayerJetController().anchorPoint;

        // Side attackers keep the player's speeds and mobility and get 90% of the acceleration and
        // deceleration.
        targetPlaneController.minSpeed = GetPlayerJetController().minSpeed;
        targetPlaneController.maxSpeed = GetPlayerJetController().maxSpeed;
        targetPlaneController.currentSpeed = GetPlayerJetController().currentSpeed;
        targetPlaneController.aceleration = GetPlayerJetController().aceleration * 0.9f;
        targetPlaneController.deceleration = GetPlayerJetController().deceleration * 0.9f;

        targetPlaneController.verticalMobilitySpeed = GetPlayerJetController().verticalMobilitySpeed * 1f;
        targetPlaneController.horizontalMobilitySpeed = GetPlayerJetController().horizontalMobilitySpeed * 1f;

        targetPlaneController.MaxHorDeviation = GetPlayerJetController().MaxHorDeviation;
        targetPlaneController.MaxVertDeviation = GetPlayerJetController().MaxVertDeviation;

        targetPlaneController.StopHorMove();
        targetPlaneController.StopVertMove();
        targetPlaneController.ReleaseDrossel();

        curSideEnemiesCount++;
        enemies.Add(targetPlaneController.gameObject);

        targetPlaneController.OnEnemyDead += () =>
        {
            enemies.Remove(targetPlaneController.gameObject);

            score += scoreForKill;
            OnBonusScoreReceivedEventCall(scoreForKill);

            int index = Random.Range(0, killMessages.Count);
            OnSpecialMessageReceivedEventCall(GameModeSpecialEvents.enemyDestroyed);
        };

        targetPlaneController.OnEnemyDespawn += () =>
        {
            curSideEnemiesCount--;
            if (curSideEnemiesCount < 0)
            {
                curSideEnemiesCount = 0;
            }

            spawmTimerSide = spawnTimeSide;

            enemies.Remove(targetPlaneController.gameObject);
        };

        targetPlaneController.gameObject.GetComponent<EnemySideAttackerJetInputController>().SetTarget(GetPlayerJetController());

        spawmTimerSide = spawnTimeSide;
    }

    private void SpawnBackEnemyPlane(float dist, float delta)
    {
        // With spawnBackDelta 0.3, the first back spawn targets 0.8, the next 0.2, and so on.
        delta = 0.5f + signBackDelta * delta;

        signBackDelta *= -1;

        // Back attackers spawn on the forward axis with no sideways offset and no occupancy check;
        // they move toward the horizontal target set below.
        Vector3 targetPlanePosition = GetPlayerJetController().anchorPoint.transform.position + playerJet.transform.forward * dist + playerJet.transform.forward * GetDistanse();
        Quaternion targetPlaneRotation = playerJet.transform.rotation;

        int planeIndex = Random.Range(0, backAttackerJetPrefabs.Count);

        EnemyJetController targetPlaneController = LeanPool.Spawn(backAttackerJetPrefabs[planeIndex], targetPlanePosition, targetPlaneRotation);

        targetPlaneController.mode = this.mode;

        targetPlaneController.anchorPoint = GetPlayerJetController().anchorPoint;

        targetPlaneController.minSpeed = GetPlayerJetController().minSpeed;
        targetPlaneController.maxSpeed = GetPlayerJetController().maxSpeed;
        targetPlaneController.currentSpeed = GetPlayerJetController().currentSpeed;
        targetPlaneController.aceleration = GetPlayerJetController().aceleration;
        targetPlaneController.deceleration = GetPlayerJetController().deceleration;

        targetPlaneController.verticalMobilitySpeed = GetPlayerJetController().verticalMobilitySpeed;
        targetPlaneController.horizontalMobilitySpeed = GetPlayerJetController().horizontalMobilitySpeed;

        targetPlaneController.MaxHorDeviation = GetPlayerJetController().MaxHorDeviation;
        targetPlaneController.MaxVertDeviation = GetPlayerJetController().MaxVertDeviation;

        targetPlaneController.StopHorMove();
        targetPlaneController.StopVertMove();
        targetPlaneController.ReleaseDrossel();

        targetPlaneController.currentHorizontalTargetPosition = delta;

        curBackEnemiesCount++;
        enemies.Add(targetPlaneController.gameObject);

        targetPlaneController.OnEnemyDead += () =>
        {
            enemies.Remove(targetPlaneController.gameObject);

            score += scoreForKill;
            OnBonusScoreReceivedEventCall(scoreForKill);

            int index = Random.Range(0, killMessages.Count);
            OnSpecialMessageReceivedEventCall(GameModeSpecialEvents.enemyDestroyed);

        };
        targetPlaneController.OnEnemyDespawn += () =>
        {
            curBackEnemiesCount--;
            if (curBackEnemiesCount < 0)
            {
                curBackEnemiesCount = 0;
            }

            spawmTimerBack = spawnTimeBack;

            enemies.Remove(targetPlaneController.gameObject);
        };

        EnemyBackAttackerJetInputController controller = targetPlaneController.gameObject.GetComponent<EnemyBackAttackerJetInputController>();

        // Each missile this plane launches is tracked in missiles until its OnMissileDestroy event
        // fires.
        controller.SetTarget(GetPlayerJetController(), minEnemyRocketLaunchTime, maxEnemyRocketLaunchTime, true, enemyMissile);
        controller.LaunchMissile += (mis) => {
            missiles.Add(mis.gameObject);

            mis.OnMissileDestroy+= () =>
            {
                missiles.Remove(mis.gameObject);
            };
        };

        spawmTimerBack = spawnTimeBack;
    }

    public override List<Rewards> GetRewardsForGame()
    {
        List<Rewards> result = new List<Rewards>();

        // A single reward whose coins are 40% of the score, truncated; a score of 2500 gives 1000
        // coins.
        Rewards coinsReward = new Rewards("Score", score.ToString(), (int)(score * 0.4f));
        result.Add(coinsReward);

        return result;
    }

    private void AddRewardsToPlayer()
    {
        // Adds the coins of every reward and then reports the final score to the achievements
        // manager.
        List<Rewards> rewards = GetRewardsForGame();

        foreach (Rewards r in rewards)
        {
            Managers.playerManager.AddCoins(r.coins);
        }

        Managers.achievementsManager.ReportScore(score);
    } 
}
