/*
 * Drives the loop button for survival mode. Initialize checks the mode type, hooks game start and
 * game over, and wires the click to DoALoop plus a cooldown. It then leaves the widget hidden
 * until the game starts. Each frame Update enables the button only while CheckIsLoopAvailable
 * holds. The cooldown coroutine handle doubles as the flag that blocks clicks until the countdown
 * ends.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoopButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private SurvivalGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Button loopButton;
    [SerializeField]
    private Image cooldownImage;
    [SerializeField]
    private float minLoopSpeed = 170f;
    [SerializeField]
    private float cooldownTime = 1f;
    
    /// <summary>
    /// Set when a click starts the cooldown and cleared when the countdown finishes.
    /// CheckIsLoopAvailable and OnEnable both read it as the cooldown flag.
    /// </summary>
    private Coroutine cooldownCoroutine;

    public bool DontActivateOnStart = false;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        // Only an instance of exactly SurvivalGameMode passes; a subclass fails the GetType
        // comparison, and the widget is switched off.
        if (gameMode == null || gameMode.GetType() != typeof(SurvivalGameMode))
        {
            Debug.Log("This widget can't been initialized without PursuitGameMode instance.");
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            this.gameMode = (SurvivalGameMode)gameMode;
            this.isInitialized = true;

            this.gameMode.OnGameStarted += OnGameStarted;
            this.gameMode.OnGameOver += OnGameOver;
            cooldownImage.gameObject.SetActive(false);

            if (loopButton != null)
            {
                loopButton.onClick.RemoveAllListeners();
                // The button is disabled at once. From the next frame Update keeps it off, because
                // the cooldown handle is set.
                loopButton.onClick.AddListener(()=> {
                    loopButton.interactable = false;
                    gameMode.GetPlayerJetController().DoALoop();
                    cooldownCoroutine = StartCoroutine(CooldownCoroutine());
                });
            }

            // The widget ends hidden; OnGameStarted shows it again.
            gameObject.SetActive(false);
        }
    }

    public float GetMinLoopSpeed()
    {
        return minLoopSpeed;
    }

    private IEnumerator CooldownCoroutine()
    {
        cooldownImage.gameObject.SetActive(true);
        float cooldownTimer = cooldownTime;
        while (cooldownTimer > 0)
        {
            // The fill runs from 1 down toward 0: with cooldownTime 1 and 0.25 s elapsed it is
            // 0.75. It is set before the wait, so the last value shown stays above 0 until the
            // image is hidden.
            cooldownImage.fillAmount = cooldownTimer / cooldownTime;
            yield return null;
            cooldownTimer -= Time.deltaTime;
        }
        cooldownImage.gameObject.SetActive(false);
        cooldownCoroutine = null;
    }

    private void OnEnable()
    {
        // Disabling the object stops its coroutines but leaves the handle set. Re-enabling
        // restarts the cooldown from the full cooldownTime, so the handle is cleared again when it
        // ends.
        if (cooldownCoroutine != null)
        {
            cooldownCoroutine = StartCoroutine(CooldownCoroutine());
        }
    }

    void Update()
    {
        if (this.isInitialized)
        {
            if (CheckIsLoopAvailable())
            {
                loopButton.interactable = true;
            }
            else
            {
                loopButton.interactable = false;
            }
        }
    }

    private bool CheckIsLoopAvailable()
    {
        // The loop is available only when no aerobatic runs, speed is strictly above minLoopSpeed,
        // and no cooldown runs. At the default 170, a speed of exactly 170 leaves the button
        // disabled.
        if (gameMode.GetPlayerJetController().curAerobatic == null)
        {
            if (gameMode.GetPlayerJetController().currentSpeed > minLoopSpeed && cooldownCoroutine == null)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    private void OnGameStarted()
    {
        // The widget is shown only if the player's jet config reports a loop and
        // DontActivateOnStart does not suppress it.
        if (!DontActivateOnStart && gameMode.GetPlayerJetConfig().HaveLoop())
        {
            gameObject.SetActive(true);
        }
    }

    private void OnGameOver()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // isInitialized covers a failed Initialize, in which nothing was subscribed.
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameStarted -= OnGameStarted;
            this.gameMode.OnGameOver -= OnGameOver;
        }
    }
}
