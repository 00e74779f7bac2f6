/*
 * Keeps a serialized table that maps each GameModes value to a mode prefab, creates the chosen
 * mode as a child of this manager, and hands it the scene's environment once a scene finishes
 * loading. The expected order is Initialize, then SetGameMode and SetGameEnvironment, then
 * StartGame, which loads the environment scene asynchronously. The scenes manager's load event
 * then reaches OnSceneWasLoaded, which initializes the active mode. Score, reward and
 * finished-state queries go to the active instance, and return zero, an empty list or false when
 * there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameplayManager : AbstractComponentManager
{
    [Serializable]
    public struct GameModesDescription
    {
        public GameModes name;
        public AbstractComponentGameMode gameModeInstance;
    }

    [SerializeField] private List<GameModesDescription> gameModes;

    private GameModes _currentGameMode;

    private string _currentGameEnvironment;

    private AbstractComponentGameMode _currentGameModeInstance;

    public GameModes currentGameMode => _currentGameMode;

    public string currentGameEnvironment => _currentGameEnvironment;

    public override void Initialize(Action callback)
    {
        // Only the first call from the Uncreated state does any work; later calls are ignored and
        // their callback is never invoked.
        if (_currentState == ManagerStates.Uncreated)
        {
            _currentState = ManagerStates.Initialization;

            if (gameModes == null)
            {
                gameModes = new List<GameModesDescription>();
            }

            // This subscription is the only link between a finished scene load and the
            // initialization of the active mode.
            Managers.scenesManager.OnSceneWasLoaded += OnSceneWasLoaded;

            _currentState = ManagerStates.Ready;

            Debug.Log("Gameplay manager is ready.");

            if (callback != null)
            {
                callback();
            }
        }
    }

    private void OnSceneWasLoaded()
    {
        if (_currentGameModeInstance != null)
        {
            // If the loaded scene has no AbstractGameEnvironment, the mode stays uninitialized and
            // nothing is logged.
            var environment = FindObjectOfType<AbstractGameEnvironment>();

            if (environment != null)
            {
                _currentGameModeInstance.Initialize(environment);
            }
        }
        else
        {
            Debug.Log("Current gamemode instance do not set.");
        }
    }

    public void StartGame()
    {
        Managers.scenesManager.LoadSceneAsync(_currentGameEnvironment);
    }

    public void SetGameEnvironment(string env)
    {
        _currentGameEnvironment = env;
    }

    public void SetGameMode(GameModes mode)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Gameplay manager is not ready yet.");
        }

        // Exists is checked first because Find on a struct list returns a default entry with a
        // null prefab when nothing matches.
        if (!gameModes.Exists(x => x.name == mode))
        {
            Debug.Log("Can't find this game mode.");
            return;
        }
        if (_currentGameModeInstance != null && _currentGameModeInstance.IsPlaying())
        {
            Debug.Log("Can't change game mode while current mode is playing");
            return;
        }

        if (_currentGameModeInstance != null)
            Destroy(_currentGameModeInstance.gameObject);


        var gmInstance = gameModes.Find(x => x.name == mode).gameModeInstance;
        if (gmInstance == null)
        {
            Debug.Log("Can't find prefab for this game mode.");
            return;
        }

        // The new mode is parented under this manager's transform.
        GameObject game = Instantiate(gmInstance.gameObject, gameObject.transform);

        _currentGameMode = mode;
        _currentGameModeInstance = game.GetComponent<AbstractComponentGameMode>();
    }

    public List<AbstractComponentGameMode.Rewards> GetRewardsFromLastGame()
    {
        if (_currentGameModeInstance != null && _currentGameModeInstance.GameWasFinished())
        {
            return _currentGameModeInstance.GetRewardsForGame();
        }
        else
        {
            return new List<AbstractComponentGameMode.Rewards>();
        }
    }

    public bool GameWasFinished()
    {
        if (_currentGameModeInstance != null)
        {
            return _currentGameModeInstance.GameWasFinished();
        }
        else
        {
            return false;
        }
    }

    public int GetScore()
    {
        if (_currentGameModeInstance != null)
        {
            return _currentGameModeInstance.GetPlayerScore();
        }
        else
        {
            return 0;
        }
    }
}
