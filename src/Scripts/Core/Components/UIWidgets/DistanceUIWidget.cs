/*
 * Shows the game mode's distance as a two-decimal text label that is visible only between the
 * mode's game-start and game-over events. Initialize stores the mode, subscribes to both events
 * and leaves the object hidden, the handlers toggle it, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;
    [SerializeField] private Text distance;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        // With no mode the widget stays hidden, and Update never writes because isInitialized
        // remains false.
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

            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (isInitialized)
        {
            // The "0.00" format rounds to two places, so 3.456 km shows as "3.46".
            distance.text = gameMode.GetDistanseKm().ToString("0.00");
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
}
