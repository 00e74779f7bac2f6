/*
 * Shows a hint whose text and color depend on how far away the target is in a pursuit game. It
 * accepts only a game mode whose runtime type is exactly PursuitGameMode. It shows itself at game
 * start and hides at game over. On each distance-change event it looks up the configured entry for
 * the new distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PursuitHelpMessagesUIWidget : MonoBehaviour, IGameModeUIWidget
{

    /// <summary>
    /// Serializable so that the list of distance, message and color entries can be filled in from
    /// the inspector.
    /// </summary>
    [Serializable]
    private class HelpMessages
    {
        public PursuitGameMode.DistanceToTarget distance;
        public string message;
        public Color color;
    }

    private PursuitGameMode gameMode;
    private bool isInitialized;

    [SerializeField]
    private Text msg;

    [SerializeField] 
    private LocalizedText locMsg;

    [SerializeField] 
    private List<HelpMessages> helpMessages;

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
            this.gameMode.OnDistanceChange += OnDistanceChanged;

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

    private void OnDistanceChanged(PursuitGameMode.DistanceToTarget dist)
    {
        // Find returns the first entry whose distance matches, so any later duplicates are
        // ignored. With no match, the current hint text and color stay as they were.
        var m = helpMessages.Find(x => x.distance == dist);

        if (m != null)
        {
            locMsg.SetLocalizedText(m.message);
            msg.color = m.color;
        }
    }

    private void OnDestroy()
    {
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameStarted -= OnGameStarted;
            this.gameMode.OnGameOver -= OnGameOver;
            this.gameMode.OnDistanceChange -= OnDistanceChanged;
        }
    }
}
