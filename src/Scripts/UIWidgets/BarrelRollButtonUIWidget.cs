/*
 * Drives a barrel-roll button for a SurvivalGameMode: a click starts the player jet's roll and a
 * cooldown whose image drains from full to empty. Update enables the button each frame only when
 * no aerobatic is running and no cooldown is pending, and a non-null cooldownCoroutine serves as
 * the cooldown flag. The game-start and game-over events show and hide the widget, and OnEnable
 * restarts a cooldown that deactivation cut short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarrelRollButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private SurvivalGameMode gameMode;
    private bool isInitialized;
    [SerializeField] private Button barrelRollButton;
    [SerializeField] private Image cooldownImage;
    [SerializeField] private float cooldownTime = 2f;
    private Coroutine cooldownCoroutine;

    public bool DontActivateOnStart;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        // The check is an exact type match, so a subclass of SurvivalGameMode is also rejected.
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

            if(barrelRollButton != null)
            {
                barrelRollButton.onClick.RemoveAllListeners();
                barrelRollButton.onClick.AddListener(() =>
                {
                    gameMode.GetPlayerJetController().DoABarrelRoll();
                    barrelRollButton.interactable = false;
                    // Storing the handle is what keeps the button blocked, because
                    // CheckIsRollAvailable returns false until the coroutine clears it.
                    cooldownCoroutine = StartCoroutine(CooldownCoroutine());
                });
            }

            gameObject.SetActive(false);
        }
    }

    private IEnumerator CooldownCoroutine()
    {
        cooldownImage.gameObject.SetActive(true);
        float cooldownTimer = cooldownTime;
        while(cooldownTimer > 0)
        {
            // Fill is the remaining fraction of the cooldown; with cooldownTime 2 and 0.5 s
            // elapsed it is 1.5 / 2 = 0.75.
            cooldownImage.fillAmount = cooldownTimer / cooldownTime;
            yield return null;
            cooldownTimer -= Time.deltaTime;
        }
        cooldownImage.gameObject.SetActive(false);
        cooldownCoroutine = null;
    }

    private void OnEnable()
    {
        // Unity stops coroutines when the object is deactivated, so the handle stays non-null; the
        // cooldown then restarts from its full length, not from the time that was left.
        if (cooldownCoroutine != null)
        {
            cooldownCoroutine = StartCoroutine(CooldownCoroutine());
        }
    }

    private void Update()
    {
        if (isInitialized)
        {
            if (CheckIsRollAvailable())
            {
                barrelRollButton.interactable = true;
            }
            else
            {
                barrelRollButton.interactable = false;
            }
        }
    }

    private bool CheckIsRollAvailable()
    {
        if (gameMode.GetPlayerJetController().curAerobatic == null)
        {
            if (cooldownCoroutine == null)
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    private void OnGameStarted()
    {
        if (!DontActivateOnStart)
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
