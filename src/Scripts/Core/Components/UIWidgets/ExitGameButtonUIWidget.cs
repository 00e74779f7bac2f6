/*
 * Shows an exit button during a game, and routes both its click and the input manager's
 * back-button event to the game mode's ExitGame. The widget is visible from game start to game
 * over. The back-button handler is attached in OnEnable and removed in OnDisable, so back exits
 * the game only while the widget is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitGameButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;
    [SerializeField] private Button exitButton;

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

            isInitialized = true;

            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;

            // Clearing first keeps repeated Initialize calls from adding ExitGame more than once.
            exitButton.onClick.RemoveAllListeners();
            exitButton.onClick.AddListener(ExitGame);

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
        if (isInitialized && gameMode != null)
        {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
        }
    }

    private void ExitGame()
    {
        gameMode.ExitGame();
    }

    /// <summary>
    /// Pairing this with OnDisable keeps one back-button handler per visible period. Initialize's
    /// brief activation subscribes and then unsubscribes again.
    /// </summary>
    private void OnEnable()
    {
        if (Managers.inputManager != null)
        {
            Managers.inputManager.OnBackButtonStackInvoke += ExitGame;
        }
    }

    private void OnDisable()
    {
        if (Managers.inputManager != null)
        {
            Managers.inputManager.OnBackButtonStackInvoke -= ExitGame;
        }
    }
}
