/*
 * Shows a menu button during a game. Pressing it plays a click sound, toggles pause on the game
 * mode and opens the settings screen. Initialize wires the button and hides both the settings
 * screen and the widget, which then follows the game-start and game-over events.
 */
using UnityEngine;
using UnityEngine.UI;

using ConfigData;

public class MenuButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Button menuButton;

    [SerializeField] 
    private SettingsScreen settingsScreen;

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

            // Clearing listeners first keeps a repeated Initialize from adding a second click
            // handler that would toggle pause twice per click.
            menuButton.onClick.RemoveAllListeners();
            menuButton.onClick.AddListener(()=> {
                Managers.audioManager.PlayClickSound();
                gameMode.PauseOnOff();
                // The same pause toggle is passed to Show along with false. The lambda captures
                // the method parameter, not the field.
                settingsScreen.Show(gameMode.PauseOnOff,false);
            });
            settingsScreen.Hide();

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
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameStarted -= OnGameStarted;
            this.gameMode.OnGameOver -= OnGameOver;
        }
    }
}
