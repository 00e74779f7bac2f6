/*
 * Pops up a text alarm for game messages in survival mode. Initialize subscribes ShowMessage to
 * the mode's message event and hides the widget. Each message received while playing sets the
 * text, shows the widget with a scale-in animation if it was hidden, and restarts a timer that
 * hides it after showTime. Game over hides it at once.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissileAlarmUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Text message;
    private Coroutine showingCoroutine;

    [SerializeField] 
    private float minScale = 0.5f;
    [SerializeField] 
    private float maxScale = 1f;
    [SerializeField] 
    private float scaleTime = 0.5f;
    [SerializeField] 
    private float showTime = 3f;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        if (gameMode == null || gameMode.GetType() != typeof(SurvivalGameMode))
        {
            Debug.Log("This widget can't been initialized without gameMode instance.");
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            this.gameMode = gameMode;
            this.isInitialized = true;

            this.gameMode.OnGameOver += OnGameOver;
            this.gameMode.OnGameMsgReceived += ShowMessage;

            gameObject.SetActive(false);
        }
    }

    private void ShowMessage(string msg)
    {
        if (gameMode.IsPlaying())
        {
            message.text = msg;
            // The scale animation runs only when the widget was hidden, and it starts after
            // activation because an inactive object cannot start coroutines.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                StartCoroutine(ScaleCoroutine());
            }
            // Restarting the timer keeps a burst of messages on screen until showTime after the
            // last one.
            if (showingCoroutine != null)
            {
                StopCoroutine(showingCoroutine);
            }
            showingCoroutine = StartCoroutine(ShowingCoroutine());
        }
    }

    private IEnumerator ScaleCoroutine()
    {
        float timer = 0;
        Vector3 minScaleVector = new Vector3(minScale, minScale, minScale);
        Vector3 maxScaleVector = new Vector3(maxScale, maxScale, maxScale);
        while (timer <= scaleTime)
        {
            timer += Time.deltaTime;
            // Vector3.Lerp clamps t to 1, so overshooting scaleTime ends at maxScale. With the
            // defaults, 0.25 s in gives a scale of 0.75.
            message.rectTransform.localScale = Vector3.Lerp(minScaleVector, maxScaleVector, timer / scaleTime);
            yield return null;
        }
    }

    private IEnumerator ShowingCoroutine()
    {
        yield return new WaitForSeconds(showTime);
        // Deactivation also stops any scale coroutine still running.
        gameObject.SetActive(false);
    }

    private void OnGameOver()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameOver -= OnGameOver;
            this.gameMode.OnGameMsgReceived -= ShowMessage;
        }
    }
}
