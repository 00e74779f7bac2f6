/*
 * Creates the in-game player jet and its camera from prefabs assigned in Boot. Initialize does no
 * setup and moves straight to Ready. The spawned jet is tagged "Player", gets the owned upgrade
 * levels from the player manager, and can then receive the camera through AttachCameraToPlayerJet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameInstancesManager : AbstractComponentManager
{
    #region Inner structs

    /// <summary>
    /// One entry per jet. The lookup takes the first entry whose jet matches.
    /// </summary>
    [Serializable]
    public struct JetPrefab
    {
        public Jets jet;
        public GameObject prefab;
    }

    #endregion Inner structs

    #region Public serializable properties

    [SerializeField] private List<JetPrefab> jetPrefabs;

    [SerializeField] private GameObject cameraPrefab;

    #endregion Public serializable properties

    #region IManager

    public override void Initialize(Action callback)
    {
        if (_currentState == ManagerStates.NotReady)
        {
            _currentState = ManagerStates.Initialization;

            _currentState = ManagerStates.Ready;

            Debug.Log("Game instances manager is ready.");

            if (callback != null)
            {
                callback();
            }
        }
    }

    #endregion IManager

    #region Public methods

    /// <summary>
    /// If no entry matches, Find returns a default struct whose prefab is null. The mode argument
    /// is not read here.
    /// </summary>
    public GameObject GetPlayerJetForGame(Jets jet, GameModes mode)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Game instances manager is not ready yet.");
        }

        GameObject playerJet = Instantiate(jetPrefabs.Find(x => x.jet == jet).prefab);

        // The game scene's followers and attachments look for this tag.
        playerJet.tag = "Player";
        // The jet's speed, acceleration and control bonuses reflect the levels the player has
        // bought for this jet.
        playerJet.GetComponent<JetConfigurator>().SetUpgrades(Managers.playerManager.GetJetUpgrades(jet));

        return playerJet;
    }

    public GameObject AttachCameraToPlayerJet(PlayerJetController jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Game instances manager is not ready yet.");
        }

        GameObject cam = Instantiate(cameraPrefab);

        // The camera is parented to the jet's CamPosition when it has one and to the jet root
        // otherwise. The zero local position and rotation put the camera exactly on that point.
        cam.transform.parent = jet.CamPosition != null ? jet.CamPosition : jet.transform;
        cam.transform.localPosition = Vector3.zero;
        cam.transform.localRotation = Quaternion.identity;

        return cam;
    }

    #endregion Public methods
}
