/*
 * Loads game scenes by name through Unity's SceneManager, but only once the manager is in the
 * Ready state and the name is in a serialized allow-list. Initialize sets that state and hooks
 * sceneLoaded. After that, callers use LoadScene or LoadSceneAsync. Both load paths raise a start
 * event and a prepared-to-switch event before the new scene activates. OnSceneWasLoaded follows
 * from the sceneLoaded hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameScenesManager : AbstractComponentManager
{
    [SerializeField]
    private List<string> _availableScenes;

    /// <summary>
    /// Each event starts with an empty delegate, so it can be invoked without a null check even
    /// when nobody has subscribed.
    /// </summary>
    public event Action OnSceneStartLoading = delegate { };
    public event Action OnSceneIsLoadAndPreparedToSwitch = delegate { };
    public event Action OnSceneWasLoaded = delegate { };

    public override void Initialize(Action callback)
    {
        if (_currentState == ManagerStates.Uncreated)
        {
            _currentState = ManagerStates.Initialization;

            if (_availableScenes == null)
            {
                _availableScenes = new List<string>();
            }
        }
        SceneManager.sceneLoaded += OnSceneLoaded;

        _currentState = ManagerStates.Ready;
        Debug.Log("GameScenes manager is ready.");

        if (callback != null)
        {
            callback();
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Additive loads are ignored, so OnSceneWasLoaded reports only loads that replace the
        // whole scene.
        if (mode == LoadSceneMode.Single)
        {
            OnSceneWasLoaded();
        }
    }

    public void LoadScene(string sceneName)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new System.Exception("GameScenes manager is not ready yet.");
        }

        if (_availableScenes.Contains(sceneName))
        {
            OnSceneStartLoading();

            // In the synchronous path this event fires before SceneManager.LoadScene is even
            // called.
            OnSceneIsLoadAndPreparedToSwitch();

            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }
        else
        {
            Debug.Log("Scene " + sceneName + " is not available.");
        }
    }

    public void LoadSceneAsync(string sceneName)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new System.Exception("GameScenes manager is not ready yet.");
        }

        if (_availableScenes.Contains(sceneName))
        {
            StartCoroutine(LoadSceneAsyncCoroutine(sceneName));
        }
        else
        {
            Debug.Log("Scene " + sceneName + " is not available.");
        }
    }

    private IEnumerator LoadSceneAsyncCoroutine(string sceneName)
    {
        OnSceneStartLoading();

        var async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        // With activation held, Unity stops the operation's progress at 0.9 until activation is
        // allowed.
        async.allowSceneActivation = false;

        // Polls once per frame until the scene data is loaded.
        while (async.progress < 0.9f)
        {
            yield return null;
        }

        OnSceneIsLoadAndPreparedToSwitch();
        // Activation is released only after the event, so listeners get to run before the switch.
        async.allowSceneActivation = true;
    }
}
