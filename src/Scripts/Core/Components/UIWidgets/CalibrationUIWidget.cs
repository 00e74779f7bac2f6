/*
 * Shows a calibrate button only while a game runs and the control type is gyroscope. Initialize
 * subscribes to the game mode's start and game-over events and to the settings manager's
 * control-type change, and binds the button to the player jet input controller's Calibrate. The
 * widget then stays hidden until the game starts. A change to gyroscope shows it at any time, and
 * any other type hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibrationUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;
    [SerializeField] private Button calibrateButton;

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
            Managers.settingsManager.OnControlTypeChanged += OnJetControlTypeChanged;

            // Clearing first stops a repeated Initialize from stacking Calibrate calls.
            calibrateButton.onClick.RemoveAllListeners();
            // The input controller is fetched once here, so later clicks go to that instance.
            calibrateButton.onClick.AddListener(gameMode.GetPlayerJetInputController().Calibrate);

            gameObject.SetActive(false);
        }
    }

    private void OnGameStarted()
    {
        if (Managers.settingsManager.jetControlType == JetControlType.Gyroscope)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnGameOver()
    {
        gameObject.SetActive(false);
    }

    private void OnJetControlTypeChanged(JetControlType type)
    {
        if(type == JetControlType.Gyroscope)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unsubscribes only if Initialize got a game mode, and checks each event source for null
    /// separately.
    /// </summary>
    private void OnDestroy()
    {
        if (isInitialized)
        {
            if (gameMode != null)
            {
                gameMode.OnGameStarted -= OnGameStarted;
                gameMode.OnGameOver -= OnGameOver;
            }

            if(Managers.settingsManager != null)
            {
                Managers.settingsManager.OnControlTypeChanged -= OnJetControlTypeChanged;
            }
        }
    }
}
