/*
 * Shows short pop-up messages for special game events, each at a random free screen slot.
 * Initialize subscribes to the game mode's start, game-over and special-message events, and the
 * widget stays hidden until the game starts. For each event, an idle message of the matching kind
 * is chosen and shown at an unused slot. The slot's index is held in usedPositions until a
 * coroutine releases it three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpecialMessagesUIWidget : MonoBehaviour, IGameModeUIWidget {
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private List<SpecialMessage> textsDodge;

    [SerializeField]
    private List<SpecialMessage> textsDestroyed;

    [SerializeField]
    private List<SpecialMessage> textsDestroyedWithMachineGun;

    [SerializeField]
    private List<RectTransform> availablePositions;

    private List<int> usedPositions;

    public void Initialize(AbstractComponentGameMode gameMode) {
        if (gameMode == null) {
            Debug.Log("This widget can't been initialized without gameMode instance.");
            this.gameObject.SetActive(false);
        }
        else {
            // usedPositions is created only here, so OnSpecialMessageReceived relies on a
            // successful Initialize.
            usedPositions = new List<int>();
            this.gameObject.SetActive(true);
            this.gameMode = gameMode;
            this.isInitialized = true;
            gameMode.OnGameStarted += OnGameStarted;
            gameMode.OnGameOver += OnGameOver;
            gameMode.OnSpecialMessageReceived += OnSpecialMessageReceived;
            // Hidden again after subscribing, so nothing shows until OnGameStarted.
            this.gameObject.SetActive(false);

            foreach (var item in textsDodge) {
                item.gameObject.SetActive(false);
            }

            foreach (var item in textsDestroyed) {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void OnGameStarted() {
        this.gameObject.SetActive(true);
    }

    private void OnGameOver() {
        this.gameObject.SetActive(false);
    }

    private void OnSpecialMessageReceived(GameModeSpecialEvents specialEvent) {
        List<SpecialMessage> list;
        if (specialEvent == GameModeSpecialEvents.enemyDestroyed) {
            list = textsDestroyed.Where(x => !(x.isAnimationPlaying)).ToList();
        }
        else if (specialEvent == GameModeSpecialEvents.enemyDestroyedWithMachineGun) {
            list = textsDestroyedWithMachineGun.Where(x => !(x.isAnimationPlaying)).ToList();
        }
        else {
            list = textsDodge.Where(x => !(x.isAnimationPlaying)).ToList();
        }

        // Quits when no idle message exists or every slot is taken; the second check also keeps
        // the re-roll loop below from running forever.
        if (list.Count == 0 || usedPositions.Count >= availablePositions.Count()) {
            return;
        }

        int pos = Random.Range(0, availablePositions.Count());

        // Re-rolls until it hits a free index; with 4 slots and 3 in use, each roll has a 1-in-4
        // chance.
        while (usedPositions.Contains(pos)) {
            pos = Random.Range(0, availablePositions.Count());       
        }

        usedPositions.Add(pos);

        StartCoroutine(ReliasePositionCoroutine(pos));
        list[Random.Range(0, list.Count())].ShowSpecialMessage(availablePositions[pos].localPosition);
    }

    /// <summary>
    /// Frees the slot three seconds after it was taken, so the same spot can be reused.
    /// </summary>
    private IEnumerator ReliasePositionCoroutine(int pos) {
        yield return new WaitForSeconds(3f);
        usedPositions.Remove(pos);
    }

    /// <summary>
    /// Unsubscribes only when Initialize got a game mode and subscribed.
    /// </summary>
    private void OnDestroy() {
        if (isInitialized && gameMode != null) {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
            gameMode.OnSpecialMessageReceived -= OnSpecialMessageReceived;
        }
    }
}
