/*
 * Shows one hangar jet model at a time and steps through the list without wrapping. The starting
 * index is the player's selected jet. Stepping raises OnHangarJetSwitched with the new jet and its
 * configurator. UpdateCurrentJetUpgrades applies the bought levels to the shown model and makes
 * that jet the player's selection only if the player owns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HangarSceneController : MonoBehaviour
{
    public event Action<Jets, JetConfigurator> OnHangarJetSwitched = (a, b) => { return; };

    [Serializable]
    public class HangarJet
    {
        public Jets jet;
        public JetConfigurator config;
    }

    [SerializeField]
    private List<HangarJet> jets;

    private int currentIndex;

    public Jets selectedJet
    {
        get
        {
            return jets[currentIndex].jet;
        }
    }

    public JetConfigurator currentJetConfig
    {
        get
        {
            return jets[currentIndex].config;
        }
    }

    private void Awake()
    {
        // If the selected jet is not in the list, FindIndex returns -1, and the indexer properties
        // below then fail.
        currentIndex = jets.FindIndex(x => x.jet == Managers.playerManager.selectedJet);
        ShowCurrentJet();
        UpdateCurrentJetUpgrades();
    }

    public bool HasNextJet()
    {
        // With 9 jets, the index stops at 8.
        return currentIndex < jets.Count - 1;
    }

    public bool HasPrevJet()
    {
        return currentIndex > 0;
    }

    public void SelectNextJet()
    {
        if (HasNextJet())
        {
            currentIndex++;
            SwitchJet();
        }
    }

    public void SelectPrevJet()
    {
        if (HasPrevJet())
        {
            currentIndex--;
            SwitchJet();
        }
    }

    /// <summary>
    /// Stepping to another jet does not call this, so a caller must call it to refresh the shown
    /// model's upgrades and the player's selection. A jet the player doesn't own is shown but never
    /// selected.
    /// </summary>
    public void UpdateCurrentJetUpgrades()
    {
        currentJetConfig.SetUpgrades(Managers.playerManager.GetJetUpgrades(selectedJet));

        if (Managers.playerManager.GetAvailableJets().Contains(selectedJet))
        {
            Managers.playerManager.SelectJet(selectedJet);
        }
    }

    private void SwitchJet()
    {
        ShowCurrentJet();
        OnHangarJetSwitched(selectedJet, currentJetConfig);
    }

    private void ShowCurrentJet()
    {
        for (int i = 0; i < jets.Count; i++)
        {
            // Exactly the model at currentIndex stays active.
            jets[i].config.gameObject.SetActive(i == currentIndex);
        }
    }
}
