/*
 * Displays the remaining distance to the pursuit target in kilometers, refreshed every frame while
 * the widget is active. Initialize requires an exact PursuitGameMode, sets starting colors and
 * hides the widget. Game start shows it and game over hides it. A negative distance switches the
 * text and outline to the target-behind colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class PursuitTargetDistanceUIWidget : MonoBehaviour
    , IGameModeUIWidget
{
    private PursuitGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Text distance;

    [SerializeField] 
    private Outline distanceOutline;

    [SerializeField]
    private Color normalColor;

    [SerializeField] 
    private Color targetBehindColor;

    [SerializeField] 
    private Color normalOutlineColor;

    [SerializeField] 
    private Color targetBehindOutlineColor;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        if (gameMode == null || gameMode.GetType() != typeof(PursuitGameMode))
        {
            Debug.Log("This widget can't been initialized without PursuitGameMode instance.");
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            this.gameMode = (PursuitGameMode) gameMode;
            this.isInitialized = true;

            this.gameMode.OnGameStarted += OnGameStarted;
            this.gameMode.OnGameOver += OnGameOver;
            
            // These starting colors last only until the first Update, which sets both colors from
            // the current distance.
            this.distance.color = this.targetBehindColor;
            this.distanceOutline.effectColor = this.normalOutlineColor;

            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (this.isInitialized)
        {
            // Formatted to two decimals: for example, 1.234 shows as 1.23 and -0.5 as -0.50.
            this.distance.text = gameMode.GetDistanseToTargetKm().ToString("0.00");
            // A value below zero counts as the target being behind; zero itself keeps the normal
            // colors.
            if (gameMode.GetDistanseToTargetKm() < 0)
            {
                this.distance.color = targetBehindColor;
                this.distanceOutline.effectColor = targetBehindOutlineColor;
            }
            else
            {
                this.distance.color = normalColor;
                this.distanceOutline.effectColor = normalOutlineColor;
            }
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
