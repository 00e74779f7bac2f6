/*
 * Plays the buy, upgrade and click sounds as one-shots through a single AudioSource. Initialize
 * picks that source: first the serialized field, then one on the same object, and otherwise a
 * newly added one. Every play method throws until Initialize has moved the state to Ready.
 */
using System;
using UnityEngine;

public class AudioManager : AbstractComponentManager
{
    #region Public serializable properties

    [SerializeField] private AudioSource audioSource;

    [SerializeField] private AudioClip buySound;
    [SerializeField] private AudioClip upgradeSound;
    [SerializeField] private AudioClip clickSound;

    #endregion Public serializable properties

    #region IManager

    public override void Initialize(Action callback)
    {
        if (_currentState == ManagerStates.NotReady)
        {
            _currentState = ManagerStates.Initialization;

            // Boot assigns the field, so the two fallbacks apply only when it is left empty.
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }

            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }

            _currentState = ManagerStates.Ready;

            Debug.Log("Audio manager is ready.");

            if (callback != null)
            {
                callback();
            }
        }
    }

    #endregion IManager

    #region Public methods

    public void PlayBuySound()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Audio manager is not ready yet.");
        }

        // PlayOneShot lets repeated sounds overlap instead of cutting each other off.
        audioSource.PlayOneShot(buySound);
    }

    public void PlayUpgradeSound()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Audio manager is not ready yet.");
        }

        audioSource.PlayOneShot(upgradeSound);
    }

    /// <summary>
    /// Every hangar panel's close button calls this, so those buttons throw if the audio manager
    /// hasn't been initialized.
    /// </summary>
    public void PlayClickSound()
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Audio manager is not ready yet.");
        }

        audioSource.PlayOneShot(clickSound);
    }

    #endregion Public methods
}
