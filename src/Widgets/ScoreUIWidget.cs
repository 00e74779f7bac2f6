/*
 * Shows the player's score as text while a game is running. Initialize subscribes to the game
 * mode's start and game-over events and hides the widget. Update then rewrites the text every
 * frame while the widget is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Text score;

    /// <summary>
    /// Any non-null game mode is accepted here, since only GetPlayerScore and the two events are
    /// used.
    /// </summary>
    public void Initialize (AbstractComponentGameMode gameMode) {
        if (gameMode == null) {
            Debug.Log ("This widget can't been initialized without gameMode instance.");
            this.gameObject.SetActive (false);
        }
        else
        {
            this.gameObject.SetActive(true);
            this.gameMode = gameMode;
            this.isInitialized = true;
            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;
            this.gameObject.SetActive (false);
        }
    }

    private void Update() {
        if (isInitialized) {
            // The score is polled each frame rather than pushed by an event, so the text lags by
            // at most one frame.
            score.text = gameMode.GetPlayerScore().ToString();
        }
    }
        
    private void OnGameStarted()
    {
        this.gameObject.SetActive(true);
    }

    private void OnGameOver()
    {
        this.gameObject.SetActive(false);
    }
    
    private void OnDestroy ()
    {
        if (isInitialized && gameMode != null) {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
        }
    }
}
