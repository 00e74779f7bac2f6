/*
 * Drives a throttle slider and an overheat image for the player's jet. Initialize forwards slider
 * changes to the input controller's SetDrossel and caches the player jet controller. Game start
 * shows the widget and subscribes to the player's overheat event, and game over hides it and
 * unsubscribes. While active, Update reflects the overheat level, and an overheat snaps the slider
 * to the jet's current throttle position.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrosselUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;
    [SerializeField] private Slider sliderDrossel;
    [SerializeField] private Image Overheat;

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

            if(sliderDrossel != null)
            {
                sliderDrossel.onValueChanged.RemoveAllListeners();
                sliderDrossel.onValueChanged.AddListener((float val) => { gameMode.GetPlayerJetInputController().SetDrossel(val); });
            }

            gameObject.SetActive(false);
            // Update and OnGameStarted use this cached player, so it must be set before the game
            // starts.
            player = gameMode.GetPlayerJetController();
        }
    }

    private PlayerJetController player;

    private void Update()
    {
        // Overheat level drives both fill and opacity, so 0.5 gives a half-filled bar at half
        // alpha.
        Overheat.fillAmount = player.OverheatValue;
        var col = Overheat.color;
        col.a = player.OverheatValue;
        Overheat.color = col;
    }
    private void OnGameStarted()
    {
        gameObject.SetActive(true);

        player.OnOverheat += OnOverheat;
    }

    private void OnGameOver()
    {
        gameObject.SetActive(false);

        player.OnOverheat -= OnOverheat;
    }

    private void OnOverheat()
    {
        // Clamp01 keeps the value within 0 to 1, so 1.3 becomes 1. A changed value fires
        // onValueChanged, which passes it back through SetDrossel.
        sliderDrossel.value = Mathf.Clamp01(player.currentDrosselPosition);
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
