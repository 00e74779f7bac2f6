/*
 * Base class for game modes. It declares what a concrete mode must supply (start, pause, end,
 * player jet lookups, time, distance and rewards) and holds the state those modes share: the
 * player jet, the environment, the score and the finished flag. Subclasses raise the public events
 * only through the protected EventCall methods, since C# events can't be invoked outside their
 * declaring class. Every event starts with an empty handler, so raising one with no subscribers
 * never throws a null reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractComponentGameMode : MonoBehaviour
{
    #region Public events

    public event Action OnGameStarted = () => { return; };
    public event Action OnGameOver = () => { return; };
    public event Action OnGameExit = () => { return; };
    public event Action OnPause = () => { return; };
    public event Action OnUnpause = () => { return; };
    public event Action<int> OnBonusScoreReceived = (a) => { return; };
    public event Action<GameModeSpecialEvents> OnSpecialMessageReceived = (a) => { return; };
    public event Action<string> OnGameMsgReceived = (a) => { return; };
    /// <summary>
    /// Raised by SendStartTimer with the seconds left in a countdown.
    /// </summary>
    public event Action<int> StartCountdown = (a) => { return; };

    #endregion Public events

    #region Serializable properties

    /// <summary>
    /// AirRingsGameMode passes this when asking for the player jet.
    /// </summary>
    [SerializeField] protected GameModes mode;
    /// <summary>
    /// Optional; AirRingsGameMode skips creating the HUD when this is null.
    /// </summary>
    [SerializeField] protected AbstractGameUIController gameModeUI;

    #endregion Serializable properties

    #region Protected properties

    protected GameObject playerJet;
    protected AbstractGameEnvironment currentEnv;
    protected int score;
    /// <summary>
    /// Set by a mode once its game ends; read through GameWasFinished.
    /// </summary>
    protected bool gameWasFinised;

    #endregion Protected properties

    #region Inner classes

    /// <summary>
    /// One line of the end-of-game summary: a label, its displayed value as text, and the coins it
    /// grants.
    /// </summary>
    public class Rewards
    {
        public string name;
        public string value;
        public int coins;

        public Rewards(string name, string value, int coins)
        {
            this.name = name;
            this.value = value;
            this.coins = coins;
        }
    }

    #endregion Inner classes

    #region Abstract methods

    public abstract void ExitGame();

    public abstract void GameOver();

    public abstract JetConfigurator GetPlayerJetConfig();

    public abstract PlayerJetController GetPlayerJetController();

    public abstract PlayerJetInputController GetPlayerJetInputController();

    public abstract void Initialize(AbstractGameEnvironment env);

    protected abstract void StartGame();

    public abstract bool IsPlaying();

    public abstract float GetInGameTime();

    public abstract float GetDistanseKm();

    public abstract void PauseOnOff();

    public abstract bool IsPaused();

    /// <summary>
    /// AirRingsGameMode rebuilds this list from the score without crediting coins, so calling it
    /// again after the game pays nothing extra.
    /// </summary>
    public abstract List<Rewards> GetRewardsForGame();

    #endregion Abstract methods

    #region Public methods

    public int GetPlayerScore()
    {
        return score;
    }

    public bool GameWasFinished()
    {
        return gameWasFinised;
    }

    #endregion Public methods

    #region Event calls

    protected void OnGameStartedEventCall()
    {
        OnGameStarted();
    }

    protected void OnGameOverEventCall()
    {
        OnGameOver();
    }

    protected void OnGameExitEventCall()
    {
        OnGameExit();
    }

    protected void OnPauseEventCall()
    {
        OnPause();
    }

    protected void OnUnpauseEventCall()
    {
        OnUnpause();
    }

    protected void OnBonusScoreReceivedEventCall(int bonus)
    {
        OnBonusScoreReceived(bonus);
    }

    protected void OnSpecialMessageReceivedEventCall(GameModeSpecialEvents specialEvent)
    {
        OnSpecialMessageReceived(specialEvent);
    }

    protected void OnGameMsgReceivedEventCall(string msg)
    {
        OnGameMsgReceived(msg);
    }

    protected void SendStartTimer(int sec)
    {
        StartCountdown(sec);
    }

    #endregion Event calls
}
