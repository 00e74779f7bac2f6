/*
 * Shows a pause button while a game is running and hides it before start and after game over. Each
 * click calls the game mode's pause toggle directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Button pauseButton;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        if (gameMode == null)
        {
            Debug.Log("This widget can't been initialized without gameMode instance.");
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            this.gameMode = gameMode;
            this.isInitialized = true;

            this.gameMode.OnGameStarted += OnGameStarted;
            this.gameMode.OnGameOver += OnGameOver;

            // Listeners are cleared so that calling Initialize again binds exactly one toggle; two
            // would pause and unpause on the same click.
            this.pauseButton.onClick.RemoveAllListeners();
            this.pauseButton.onClick.AddListener(gameMode.PauseOnOff);

            gameObject.SetActive(false);
        }
    }

    private void OnGameStarted()
    {
        gameObject.SetActive(true);
    }

    private void OnGameOver()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Only the handlers added in Initialize are removed, and only if Initialize succeeded.
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameStarted -= OnGameStarted;
            this.gameMode.OnGameOver -= OnGameOver;
        }
    }
}
