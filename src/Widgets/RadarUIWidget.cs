/*
 * Draws a top-down radar of the survival mode's enemies and missiles around the player's jet by
 * moving pooled marker RectTransforms. Initialize accepts only an exact SurvivalGameMode,
 * subscribes to its start and game-over events and leaves the widget hidden. Game start shows it,
 * and OnEnable then launches a per-frame coroutine. Deactivation on game over stops that
 * coroutine, so each later enable starts one fresh loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marker i in each pool shows entry i of the matching game-mode list, so each pool needs at least
/// as many markers as that list has entries.
/// </summary>
public class RadarUIWidget : MonoBehaviour, IGameModeUIWidget {
    private SurvivalGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private List<RectTransform> enemies;

    [SerializeField]
    private List<RectTransform> missiles;

    [SerializeField]
    private float radarWorldRadius = 250f;

    [SerializeField]
    private float radarUIRadius = 80f;

    [SerializeField]
    private float horizontalFlatteringCoef = 4f;

    private float radarScale;

    private float radarSize;

    public bool DontActivateOnStart;

    public void Initialize(AbstractComponentGameMode gameMode) {
        // The exact type comparison rejects subclasses of SurvivalGameMode as well as null.
        if (gameMode == null || gameMode.GetType() != typeof(SurvivalGameMode)) {
            Debug.Log("This widget can't been initialized without PursuitGameMode instance.");
            this.gameObject.SetActive(false);
        }
        else {
            this.gameObject.SetActive(true);
            this.gameMode = (SurvivalGameMode)gameMode;
            this.isInitialized = true;
            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;
            this.gameObject.SetActive(false);
            // Half the widget's width is the marker range in UI units. For example, a width of 200
            // gives radarSize 100 and radarScale 100 / 250 = 0.4.
            radarSize = this.GetComponent<RectTransform>().sizeDelta.x / 2;
            radarScale = radarSize / radarWorldRadius;

        }
    }

    /// <summary>
    /// isInitialized is still false during the activation inside Initialize, so the loop only
    /// starts on later enables.
    /// </summary>
    private void OnEnable() {
        if (isInitialized) {
            StartCoroutine(RadarCoroutine());
        }
    }

    private IEnumerator RadarCoroutine() {
        while (true) {
            if (isInitialized) {
                int i = 0;
                for (; i < gameMode.enemies.Count; i++) {
                    // Only the horizontal offset from the player counts, measured on world axes
                    // rather than the jet's heading. Example with scale 0.4: an offset of (50, 30,
                    // 100) becomes (20, 0, 40).
                    var projF = Vector3.ProjectOnPlane(gameMode.enemies[i].transform.position - gameMode.GetPlayerJetController().gameObject.transform.position, Vector3.up) * radarScale;
                    // X is stretched by horizontalFlatteringCoef before per-axis clamping, and the
                    // result is then limited to a circle. Continuing the example: (80, 40) has
                    // length about 89.4, which clamps to radarUIRadius 80, giving about (71.6,
                    // 35.8).
                    enemies[i].anchoredPosition = Vector2.ClampMagnitude(new Vector2(Mathf.Clamp(projF.x * horizontalFlatteringCoef, -radarSize, radarSize), Mathf.Clamp(projF.z, -radarSize, radarSize)), radarUIRadius);
                    enemies[i].gameObject.SetActive(true);
                }
                // i continues from the live count, so this hides only the markers left over.
                for (; i < enemies.Count; i++) {
                    enemies[i].gameObject.SetActive(false);
                }

                // The missile pass reuses i and fills and hides its own pool in the same way.
                i = 0;

                for (; i < gameMode.missiles.Count; i++) {
                    var projF = Vector3.ProjectOnPlane(gameMode.missiles[i].transform.position - gameMode.GetPlayerJetController().gameObject.transform.position, Vector3.up) * radarScale;
                    missiles[i].anchoredPosition = Vector2.ClampMagnitude(new Vector2(Mathf.Clamp(projF.x * horizontalFlatteringCoef, -radarSize, radarSize), Mathf.Clamp(projF.z, -radarSize, radarSize)), radarUIRadius);
                    missiles[i].gameObject.SetActive(true);
                }
                for (; i < missiles.Count; i++) {
                    missiles[i].gameObject.SetActive(false);
                }
            }
            yield return null;
        }
    }

    private void OnGameStarted() {
        if (!DontActivateOnStart) {
            this.gameObject.SetActive(true);
        }
    }

    private void OnGameOver() {
        this.gameObject.SetActive(false);
    }

    private void OnDestroy() {
        if (isInitialized && gameMode != null) {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
        }
    }
}
