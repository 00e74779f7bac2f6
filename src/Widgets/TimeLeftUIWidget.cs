/*
 * Shows the remaining time of an AirRingsGameMode with two decimals, switching to warning colors
 * at 10 seconds or less. Initialize accepts only that exact type, subscribes to start and game
 * over, resets to the normal colors and hides the widget. Update then refreshes the text and
 * colors each frame while the game runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeLeftUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AirRingsGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Text timeLeft;

    [SerializeField]
    Outline timeLeftOutline;

    [SerializeField]
    private Color normalColor;

    [SerializeField]
    private Color littleTimeColor;

    [SerializeField]
    private Color normalOutlineColor;

    [SerializeField]
    private Color littleTimeOutlineColor;

    public void Initialize(AbstractComponentGameMode gameMode) {
        // Any other game-mode type, including a subclass of AirRingsGameMode, leaves the widget
        // hidden and uninitialized.
        if (gameMode == null || gameMode.GetType() != typeof(AirRingsGameMode)) {
            Debug.Log("This widget can't been initialized without AirRingsGameMode instance.");
            this.gameObject.SetActive(false);
        }
        else {
            this.gameObject.SetActive(true);
            this.gameMode = (AirRingsGameMode)gameMode;
            this.isInitialized = true;
            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;
            this.timeLeft.color = normalColor;
            this.timeLeftOutline.effectColor = normalOutlineColor;
            this.gameObject.SetActive(false);
        }
    }

    private void Update() {
        if (isInitialized) {
            // The "0.00" format rounds to two places, so 9.876 shows as "9.88".
            timeLeft.text = this.gameMode.TimeLeft.ToString("0.00");
            // Colors are set in both branches every frame, so they return to normal if TimeLeft
            // rises above 10 again. Exactly 10 already counts as little time.
            if (this.gameMode.TimeLeft <= 10f) {
                timeLeft.color = littleTimeColor;
                this.timeLeftOutline.effectColor = littleTimeOutlineColor;
            }
            else {
                timeLeft.color = normalColor;
                this.timeLeftOutline.effectColor = normalOutlineColor;
            }
        }
    }

    private void OnGameStarted() {
        this.gameObject.SetActive(true);
    }

    private void OnGameOver() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The isInitialized and null guard means a widget rejected in Initialize never tries to
    /// unsubscribe.
    /// </summary>
    private void OnDestroy() {
        if (isInitialized && gameMode != null) {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
        }
    }
}
