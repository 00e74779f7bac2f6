/*
 * Shows a countdown number that grows from minScale to maxScale over about 0.8 seconds for each
 * StartCountdown tick. Unlike the other widgets it stays active after Initialize, which its
 * coroutines need in order to run. On game start it hides itself one second later, and on game
 * over it hides at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartCountdownUIWidget : MonoBehaviour, IGameModeUIWidget {
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    Text countdownText;

    [SerializeField]
    private float minScale = 0.5f;

    [SerializeField]
    private float maxScale = 1f;

    Coroutine scaleCoroutine;

    public void Initialize(AbstractComponentGameMode gameMode) {
        if (gameMode == null) {
            Debug.Log("This widget can't been initialized without gameMode instance.");
            this.gameObject.SetActive(false);
        }
        else {
            this.gameObject.SetActive(true);
            this.gameMode = gameMode;
            this.isInitialized = true;
            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;
            gameMode.StartCountdown += OnStartCountdown;
            this.gameObject.SetActive(true);
            countdownText.text = string.Empty;
        }
    }

    private void OnGameStarted() {
        // The 1-second delay lets a tick's scale animation, lasting just over 0.8 s, finish before
        // the object goes inactive and its coroutines stop.
        StartCoroutine(DefferedDisable(1f));
    }

    private void OnGameOver() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The text is only set when the Text component is enabled. The scale animation restarts on
    /// every tick regardless.
    /// </summary>
    private void OnStartCountdown(int sec) {
        if (countdownText != null && countdownText.enabled) {
            countdownText.text = sec.ToString();
        }
        // Stopping the previous animation keeps two coroutines from writing the scale at once when
        // ticks arrive less than 0.8 s apart.
        if (scaleCoroutine != null) {
            StopCoroutine(scaleCoroutine);
        }
        scaleCoroutine = StartCoroutine(ScaleCoroutine());
    }

    private IEnumerator DefferedDisable(float time) {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }

    private IEnumerator ScaleCoroutine() {
        float timer = 0f;
        var minScaleVector = new Vector3(minScale, minScale, minScale);
        var maxScaleVector = new Vector3(maxScale, maxScale, maxScale);
        // The loop runs until timer passes 0.8, and Lerp clamps its factor to 1, so the last frame
        // lands on maxScale. With the defaults, timer 0.4 gives factor 0.5 and scale 0.75.
        while (timer <= 0.8f) {
            timer += Time.deltaTime;
            if (countdownText != null) {
                countdownText.rectTransform.localScale = Vector3.Lerp(minScaleVector, maxScaleVector, timer / 0.8f);
            }
            yield return null;
        }
        // Clearing the text after each animation leaves nothing displayed between ticks.
        countdownText.text = string.Empty;
    }

    private void OnDestroy() {
        if (isInitialized && gameMode != null) {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
            gameMode.StartCountdown -= OnStartCountdown;
        }
    }
}
