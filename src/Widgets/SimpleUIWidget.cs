/*
 * Shows its object only between game start and game over. Initialize subscribes to those two
 * events and hides the object right away. Null game modes leave it hidden, unsubscribed and
 * uninitialized.
 */
using UnityEngine;

public class SimpleUIWidget : MonoBehaviour, IGameModeUIWidget {
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    public void Initialize(AbstractComponentGameMode gameMode) {
        if (gameMode == null) {
            Debug.Log("This widget can't been initialized without gameMode instance.");
            this.gameObject.SetActive(false);
        }
        else {
            this.gameMode = gameMode;
            this.isInitialized = true;
            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;
            this.gameObject.SetActive(false);
        }
    }

    private void OnGameStarted() {
        this.gameObject.SetActive(true);
    }

    private void OnGameOver() {
        this.gameObject.SetActive(false);
    }

    private void OnDestroy() {
        // isInitialized guards against unsubscribing handlers that were never added.
        if (isInitialized && gameMode != null) {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
        }
    }
}
