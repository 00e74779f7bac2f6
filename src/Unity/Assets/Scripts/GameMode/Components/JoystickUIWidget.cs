/*
 * Shows an on-screen joystick panel only while a game is running and the jet control type is
 * joystick. Initialize binds the widget to a game mode and the settings manager, then hides it.
 * The game-start and control-type events show it, and game over hides it. OnDestroy removes the
 * same handlers, guarded by the initialized flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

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
            Managers.settingsManager.OnControlTypeChanged += OnJetControlTypeChanged;

            gameObject.SetActive(false);
        }
    }

    private void OnGameStarted()
    {
        // The control type is read only at start, so a game begun with another control type leaves
        // the widget hidden.
        if (Managers.settingsManager.jetControlType == JetControlType.Joystick)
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
        if (type == JetControlType.Joystick)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (this.isInitialized)
        {
            if (this.gameMode != null)
            {
                this.gameMode.OnGameStarted -= OnGameStarted;
                this.gameMode.OnGameOver -= OnGameOver;
            }

            // Checked for null so that destroying the widget does not throw when no settings
            // manager is present.
            if (Managers.settingsManager != null)
            {
                Managers.settingsManager.OnControlTypeChanged -= OnJetControlTypeChanged;
            }
        }
    }
}
