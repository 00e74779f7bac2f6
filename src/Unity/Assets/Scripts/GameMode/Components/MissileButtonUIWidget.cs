/*
 * Drives the missile launch button in survival mode. Initialize wires a click that disables the
 * button, calls LaunchMissile and starts a cooldown, then hides the widget until the game starts.
 * Update rechecks availability every frame. A launch needs no aerobatic or a loop in progress, no
 * running cooldown, and at least one enemy far enough ahead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
public class MissileButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private SurvivalGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Button missileButton;
    [SerializeField]
    private Image cooldownImage;
    public bool DontActivateOnStart = false;
    [SerializeField]
    private float cooldownTime = 1f;
    /// <summary>
    /// Set for the length of a cooldown and cleared by CooldownCoroutine; while it is non-null,
    /// launching is blocked.
    /// </summary>
    private Coroutine cooldownCoroutine;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        if (gameMode == null || gameMode.GetType() != typeof(SurvivalGameMode))
        {
            Debug.Log("This widget can't been initialized without SurvivalGameMode instance.");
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

            if (missileButton != null)
            {
                missileButton.onClick.RemoveAllListeners();
                // The button is disabled at once; from the next frame Update keeps it off while
                // the cooldown handle is set.
                missileButton.onClick.AddListener(()=> {
                    missileButton.interactable = false;
                    gameMode.GetPlayerJetController().LaunchMissile();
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
        while (cooldownTimer > 0)
        {
            // The fill goes from 1 toward 0: with cooldownTime 1, after 0.25 s it reads 0.75.
            cooldownImage.fillAmount = cooldownTimer / cooldownTime;
            yield return null;
            cooldownTimer -= Time.deltaTime;
        }
        cooldownImage.gameObject.SetActive(false);
        cooldownCoroutine = null;
    }

    private void OnEnable()
    {
        // Coroutines stop on disable while the handle stays set, so re-enabling restarts the full
        // cooldown, which then clears the handle.
        if (cooldownCoroutine != null)
        {
            cooldownCoroutine = StartCoroutine(CooldownCoroutine());
        }
    }

    void Update()
    {
        if (this.isInitialized)
        {
            if (CheckIsMissileAvailable())
            {
                missileButton.interactable = true;
            }
            else
            {
                missileButton.interactable = false;
            }
        }
    }

    private bool CheckIsMissileAvailable()
    {
        // A loop is the one aerobatic during which missiles stay available.
        if (gameMode.GetPlayerJetController().curAerobatic == null ||
        gameMode.GetPlayerJetController().curAerobatic.aerobatic == Aerobatics.Loop)
        {
            // Counts enemies more than 30 units ahead of the player on z. With the player at z
            // 100, an enemy at 135 qualifies and one at 125 does not.
            if (cooldownCoroutine == null && gameMode.enemies.Where(x => x.transform.position.z - gameMode
            .GetPlayerJetController().gameObject.transform.position.z > 30f).Count() > 0) {
                return true;
            }
            return false;
        }
        return false;
    }

    private void OnGameStarted()
    {
        // No jet config check gates this button; only DontActivateOnStart can keep it hidden.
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
        // isInitialized covers a failed Initialize, in which nothing was subscribed.
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameStarted -= OnGameStarted;
            this.gameMode.OnGameOver -= OnGameOver;
        }
    }
}
