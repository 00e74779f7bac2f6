/*
 * Wraps Unity's Social API for sign-in and a single leaderboard. Initialize starts authentication
 * but marks the manager ready without waiting for the result. ReportScore and ShowLeaderboards
 * throw until Initialize has run.
 */
using System;
using UnityEngine;

public class AchievementsManager : AbstractComponentManager
{
    #region Public serializable properties

    [SerializeField] private string leaderboardId;

    #endregion Public serializable properties

    #region IManager

    /// <summary>
    /// This acts only from NotReady. A repeated call does nothing and does not invoke its callback.
    /// </summary>
    public override void Initialize(Action callback)
    {
        if (_currentState == ManagerStates.NotReady)
        {
            _currentState = ManagerStates.Initialization;

            // The authentication result is only logged, and the state becomes Ready right after
            // the request starts, whether or not sign-in succeeds.
            Social.localUser.Authenticate((success) =>
            {
                Debug.Log("Social authentication: " + success);
            });

            _currentState = ManagerStates.Ready;

            Debug.Log("Achievements manager is ready.");

            if (callback != null)
            {
                callback();
            }
        }
    }

    #endregion IManager

    #region Public methods

    public void ReportScore(int score)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Achievements manager is not ready yet.");
        }

        // Sends the score to the leaderboard named by leaderboardId, which BuildBoot sets to
        // "best_score". The result is only logged.
        Social.ReportScore(score, leaderboardId, (success) =>
        {
            Debug.Log("Score reported: " + success);
        });
    }

    public void ShowLeaderboards()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Achievements manager is not ready yet.");
        }

        Social.ShowLeaderboardUI();
    }

    #endregion Public methods
}
