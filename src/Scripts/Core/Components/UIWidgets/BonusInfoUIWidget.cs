/*
 * Shows floating "+score" bonus texts while a game is running. Initialize subscribes to the game
 * mode's start, game-over and bonus events, collects the child BonusText objects and hides them
 * along with the widget. Game start shows the widget and game over hides it. Each bonus reuses a
 * text that is not animating, so the child count caps how many bonuses can show at once. OnDestroy
 * removes the subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BonusInfoUIWidget : MonoBehaviour, IGameModeUIWidget
{
    private AbstractComponentGameMode gameMode;
    private bool isInitialized;
    private List<BonusText> texts;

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
            gameMode.OnBonusScoreReceived += OnBonusReceived;

            gameObject.SetActive(false);

            // Passing true includes inactive children, which is needed because the widget was just
            // deactivated.
            texts = GetComponentsInChildren<BonusText>(true).ToList();

            foreach (var text in texts)
            {
                text.gameObject.SetActive(false);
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

    private void OnBonusReceived(int score)
    {
        // When every text is still animating this yields null, and the bonus is dropped.
        var bonus = texts.FirstOrDefault(x => x.isAnimationPlaying == false);

        if (bonus != null)
        {
            bonus.ShowBonus("+" + score.ToString());
        }
    }

    private void OnDestroy()
    {
        if (isInitialized && gameMode != null)
        {
            gameMode.OnGameStarted -= OnGameStarted;
            gameMode.OnGameOver -= OnGameOver;
            gameMode.OnBonusScoreReceived -= OnBonusReceived;
        }
    }
}
