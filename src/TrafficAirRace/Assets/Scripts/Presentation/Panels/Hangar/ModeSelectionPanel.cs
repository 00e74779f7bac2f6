/*
 * Offers three game modes and a close button. Each mode button plays a click, sets that mode and
 * the configured environment name on the gameplay manager, and then starts the game. The close
 * button plays a click and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectionPanel : MonoBehaviour
{
    [SerializeField]
    private Button survivalButton;
    [SerializeField]
    private Button pursuitButton;
    [SerializeField]
    private Button airRingsButton;
    [SerializeField]
    private Button closeButton;
    /// <summary>
    /// The hangar scene builder fills this with the "Game" scene name.
    /// </summary>
    [SerializeField]
    private string gameEnvironment;

    private void Awake()
    {
        survivalButton.onClick.RemoveAllListeners();
        pursuitButton.onClick.RemoveAllListeners();
        airRingsButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        survivalButton.onClick.AddListener(() =>
        {
            StartGame(GameModes.Survival);
        });

        pursuitButton.onClick.AddListener(() =>
        {
            StartGame(GameModes.Pursuit);
        });

        airRingsButton.onClick.AddListener(() =>
        {
            StartGame(GameModes.AirRings);
        });

        closeButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            Hide();
        });
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The mode and environment are set before StartGame so the game starts with both in place.
    /// </summary>
    private void StartGame(GameModes mode)
    {
        Managers.audioManager.PlayClickSound();
        Managers.gameplayManager.SetGameMode(mode);
        Managers.gameplayManager.SetGameEnvironment(gameEnvironment);
        Managers.gameplayManager.StartGame();
    }
}
