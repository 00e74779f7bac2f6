/*
 * Drives a flares button for a SurvivalGameMode: a click launches the player jet's flares and runs
 * a cooldown that drains an image and then re-enables the button. The button's interactable flag
 * is the only cooldown state, so OnEnable uses it to restart a cooldown that deactivation stopped.
 * The widget is shown on game start only if the jet config has flares, and it is hidden on game
 * over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlaresButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private SurvivalGameMode gameMode;
    private bool isInitialized;
    [SerializeField] private Button flaresButton;
    [SerializeField] private Image cooldownImage;
    [SerializeField] private float cooldownTime = 1f;

    public bool DontActivateOnStart;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        if (gameMode == null || gameMode.GetType() != typeof(SurvivalGameMode))
        {
            Debug.Log("This widget can't been initialized without PursuitGameMode instance.");
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            this.gameMode = (SurvivalGameMode)gameMode;

            isInitialized = true;

            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;

            cooldownImage.gameObject.SetActive(false);

            if (flaresButton != null)
            {
                flaresButton.onClick.RemoveAllListeners();
                flaresButton.onClick.AddListener(() =>
                {
                    // Nothing else in this widget re-enables the button; only the end of
                    // CooldownCoroutine makes it interactable again.
                    flaresButton.interactable = false;
                    gameMode.GetPlayerJetController().LaunchFlares();
                    StartCoroutine(CooldownCoroutine());
                });
            }

            gameObject.SetActive(false);
        }
    }

    private IEnumerator CooldownCoroutine()
    {
        cooldownImage.gameObject.SetActive(true);
        float cooldownTimer = cooldownTime;
        while (cooldownTimer > 0)
        {
            // Fill starts at 1 and falls toward 0; with cooldownTime 1 and 0.25 s elapsed it is
            // 0.75.
            cooldownImage.fillAmount = cooldownTimer / cooldownTime;
            yield return null;
            cooldownTimer -= Time.deltaTime;
        }
        cooldownImage.gameObject.SetActive(false);
        flaresButton.interactable = true;
    }

    private void OnEnable()
    {
        // A disabled button means a cooldown was cut off when the object was deactivated, so the
        // cooldown restarts at its full length.
        if (flaresButton != null && !flaresButton.interactable)
        {
            StartCoroutine(CooldownCoroutine());
        }
    }

    private void OnGameStarted()
    {
        if (!DontActivateOnStart && gameMode.GetPlayerJetConfig().HaveFlares())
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
        if (isInitialized && gameMode != null)
        {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
        }
    }
}
