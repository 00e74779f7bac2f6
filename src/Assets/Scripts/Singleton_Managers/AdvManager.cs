/*
 * Wraps Unity Ads for interstitial and rewarded videos. Initialize reads a persisted "ads
 * disabled" flag from PlayerPrefs and starts the SDK if it isn't already running. Interstitials
 * are skipped while ads are disabled, but rewarded videos still play. A finished rewarded video
 * credits rewardCoins through the player manager and then raises OnAdvCoinsReceived.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvManager : AbstractComponentManager
{
    /// <summary>
    /// Starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action<int> OnAdvCoinsReceived = (a) => { return; };

    #region Private consts

    /// <summary>
    /// PlayerPrefs key; a stored 1 means ads are disabled.
    /// </summary>
    private const string ADS_DISABLED = "ADS_DISABLED";

    #endregion Private consts

    #region Private Properties

    private bool _adsDisabled;

    #endregion Private Properties

    #region Public serializable properties

    [SerializeField] private string gameId;
    [SerializeField] private bool testMode;

    [SerializeField] private string interstitialPlacementId = "video";
    [SerializeField] private string rewardedPlacementId = "rewardedVideo";

    [SerializeField] private int rewardCoins = 1000;

    #endregion Public serializable properties

    #region IManager

    public override void Initialize(Action callback)
    {
        if (_currentState == ManagerStates.NotReady)
        {
            _currentState = ManagerStates.Initialization;

            if (PlayerPrefs.HasKey(ADS_DISABLED))
            {
                // Any stored value other than 1 counts as ads enabled.
                _adsDisabled = PlayerPrefs.GetInt(ADS_DISABLED) == 1;
            }
            else
            {
                _adsDisabled = false;
            }

            if (!Advertisement.isInitialized)
            {
                Advertisement.Initialize(gameId, testMode);
            }

            // The manager becomes Ready without waiting for the SDK. Until placements load, the
            // show methods only log that the placement isn't ready.
            _currentState = ManagerStates.Ready;

            Debug.Log("Adv manager is ready.");

            if (callback != null)
            {
                callback();
            }
        }
    }

    #endregion IManager

    #region Public methods

    public void ShowInterstitial()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Adv manager is not ready yet.");
        }

        if (_adsDisabled)
        {
            Debug.Log("Ads are disabled.");
            return;
        }

        if (Advertisement.IsReady(interstitialPlacementId))
        {
            Advertisement.Show(interstitialPlacementId);
        }
        else
        {
            Debug.Log("Interstitial is not ready.");
        }
    }

    /// <summary>
    /// This is not gated by _adsDisabled, so rewarded videos stay available after DisableAds.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Adv manager is not ready yet.");
        }

        if (Advertisement.IsReady(rewardedPlacementId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnRewardedVideoResult;

            Advertisement.Show(rewardedPlacementId, options);
        }
        else
        {
            Debug.Log("Rewarded video is not ready.");
        }
    }

    /// <summary>
    /// Saves the flag at once, so the next Initialize reads it back and interstitials stay off
    /// across runs.
    /// </summary>
    public void DisableAds()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Adv manager is not ready yet.");
        }

        _adsDisabled = true;

        PlayerPrefs.SetInt(ADS_DISABLED, 1);
    }

    #endregion Public methods

    #region Advertisement callbacks

    /// <summary>
    /// Only Finished grants coins. Listeners to OnAdvCoinsReceived run after the coins have been
    /// added.
    /// </summary>
    private void OnRewardedVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Managers.playerManager.AddCoins(rewardCoins);
                OnAdvCoinsReceived(rewardCoins);
                break;

            case ShowResult.Skipped:
                Debug.Log("Rewarded video was skipped.");
                break;

            case ShowResult.Failed:
                Debug.Log("Rewarded video failed to show.");
                break;
        }
    }

    #endregion Advertisement callbacks
}
