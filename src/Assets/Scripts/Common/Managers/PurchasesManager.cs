/*
 * Sells jets and per-stat jet upgrades for in-game coins, using prices set on the component.
 * Initialize turns the serialized price list into a lookup keyed by jet, and every public query or
 * purchase afterwards throws unless that has finished. Each purchase checks the price table, then
 * the player's owned jets and coin balance through Managers.playerManager, then grants the item,
 * plays a sound through Managers.audioManager and deducts the cost, in that order. Upgrade costs
 * grow linearly with the current level of the chosen stat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchasesManager : AbstractComponentManager
{
    /// <summary>
    /// Serialized so entries can be set in the Unity inspector; only read once, during the first
    /// Initialize.
    /// </summary>
    [SerializeField]
    private List<JetPrice> pricesList;

    /// <summary>
    /// Lookup built from pricesList; if a jet is listed twice, the later entry replaces the earlier
    /// one.
    /// </summary>
    private Dictionary<Jets, JetPrice> prices;


    public override void Initialize(Action callback)
    {
        // Only the first call builds the table; repeat calls skip it but still mark the manager
        // ready, log and run the callback.
        if (_currentState == ManagerStates.None)
        {
            _currentState = ManagerStates.Initialization;

            prices = new Dictionary<Jets, JetPrice>();

            // A null or empty list leaves the dictionary empty, so every jet then reads as
            // unavailable for buying or upgrading.
            if (pricesList != null && pricesList.Count > 0)
            {
                foreach (JetPrice price in pricesList)
                {
                    prices[price.jet] = price;
                }
            }
        }

        _currentState = ManagerStates.Ready;
        Debug.Log("Purchases manager is ready.");
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Gives the purchase price, or logs and returns 0 for a jet missing from the price table.
    /// </summary>
    public int GetJetPrice(Jets jet)
    {
        if(_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }

        if(prices.ContainsKey(jet))
        {
            return prices[jet].price;
        }

        Debug.Log("This jet is unavailable for buy");
        return 0;
    }

    public void BuyJet(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }

        if (prices.ContainsKey(jet))
        {
            // Owned jets are rejected before coins are checked, so a jet cannot be bought twice.
            if(!Managers.playerManager.GetAvailableJets().Contains(jet))
            {
                // A balance exactly equal to the price is enough.
                if(Managers.playerManager.GetCoins() >= prices[jet].price)
                {
                    Managers.playerManager.AddJet(jet);
                    Managers.audioManager.PlayBuySound();
                    Managers.playerManager.RemoveCoins(prices[jet].price);
                }
                else
                {
                    Debug.Log("Player don't have enough coins.");
                }
            }
            else
            {
                Debug.Log("Player already have this jet.");
            }
        }
        else
        {
            Debug.Log("This jet is unavailable for buy");
        }
    }

    public int GetSpeedUpgradeCurrentPrice(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }
        // Cost is (current level + 1) times the jet's base price; for example speedLevel 2 with
        // upgradeBasePrice 100 gives 300. The jet must be in the price table, otherwise the
        // dictionary indexer throws.
        JetUpgrades upgrades =  Managers.playerManager.GetJetUpgrades(jet);

        if(upgrades != null)
        {
            return (upgrades.speedLevel+1) * prices[jet].upgradeBasePrice;
        }

        // Returns 0 when the player manager has no upgrade record for this jet.
        return 0;
    }
    /// <summary>
    /// Same formula as the speed price, driven by the acceleration level.
    /// </summary>
    public int GetAcelerationUpgradeCurrentPrice(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }
        JetUpgrades upgrades = Managers.playerManager.GetJetUpgrades(jet);

        if (upgrades != null)
        {
            return (upgrades.acelerationLevel + 1) * prices[jet].upgradeBasePrice;
        }

        return 0;
    }
    /// <summary>
    /// Same formula as the speed price, driven by the control level.
    /// </summary>
    public int GetControlUpgradeCurrentPrice(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }
        JetUpgrades upgrades = Managers.playerManager.GetJetUpgrades(jet);

        if (upgrades != null)
        {
            return (upgrades.controlLevel + 1) * prices[jet].upgradeBasePrice;
        }

        return 0;
    }

    public void UpgradeJetSpeed(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }

        if (prices.ContainsKey(jet))
        {
            if (Managers.playerManager.GetAvailableJets().Contains(jet))
            {
                JetUpgrades upgrades = Managers.playerManager.GetJetUpgrades(jet);
                // Must stay in step with GetSpeedUpgradeCurrentPrice so the shown price matches
                // the charged one.
                int upgradePrice = (upgrades.speedLevel + 1) * prices[jet].upgradeBasePrice;
                if (Managers.playerManager.GetCoins() >= upgradePrice)
                {
                    // Builds a fresh JetUpgrades that raises only speed by one and copies the
                    // other two levels, in the constructor order speed, control, acceleration.
                    Managers.playerManager.UpgradeJet(jet, new JetUpgrades(upgrades.speedLevel + 1, upgrades.controlLevel, upgrades.acelerationLevel));
                    Managers.audioManager.PlayUpgradeSound();
                    Managers.playerManager.RemoveCoins(upgradePrice);
                }
                else
                {
                    Debug.Log("Player don't have enough coins.");
                }
            }
            else
            {
                Debug.Log("Player don't have this jet.");
            }
        }
        else
        {
            Debug.Log("This jet is unavailable for upgrade");
        }
    }
    public void UpgradeJetControl(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }

        if (prices.ContainsKey(jet))
        {
            if (Managers.playerManager.GetAvailableJets().Contains(jet))
            {
                JetUpgrades upgrades = Managers.playerManager.GetJetUpgrades(jet);
                int upgradePrice = (upgrades.controlLevel + 1) * prices[jet].upgradeBasePrice;
                if (Managers.playerManager.GetCoins() >= upgradePrice)
                {
                    // Raises only the control level, keeping speed and acceleration as they were.
                    Managers.playerManager.UpgradeJet(jet, new JetUpgrades(upgrades.speedLevel, upgrades.controlLevel + 1, upgrades.acelerationLevel));
                    Managers.audioManager.PlayUpgradeSound();
                    Managers.playerManager.RemoveCoins(upgradePrice);
                }
                else
                {
                    Debug.Log("Player don't have enough coins.");
                }
            }
            else
            {
                Debug.Log("Player don't have this jet.");
            }
        }
        else
        {
            Debug.Log("This jet is unavailable for upgrade");
        }
    }
    public void UpgradeJetAceleration(Jets jet)
    {
        if (_currentState != ManagerStates.Ready)
        {
            throw new Exception("Purchases manager is not ready yet.");
        }

        if (prices.ContainsKey(jet))
        {
            if (Managers.playerManager.GetAvailableJets().Contains(jet))
            {
                JetUpgrades upgrades = Managers.playerManager.GetJetUpgrades(jet);
                // Same formula as GetAcelerationUpgradeCurrentPrice.
                int upgradePrice = (upgrades.acelerationLevel + 1) * prices[jet].upgradeBasePrice;
                if (Managers.playerManager.GetCoins() >= upgradePrice)
                {
                    // Raises only the acceleration level, keeping speed and control as they were.
                    Managers.playerManager.UpgradeJet(jet, new JetUpgrades(upgrades.speedLevel, upgrades.controlLevel, upgrades.acelerationLevel + 1));
                    Managers.audioManager.PlayUpgradeSound();
                    Managers.playerManager.RemoveCoins(upgradePrice);
                }
                else
                {
                    Debug.Log("Player don't have enough coins.");
                }
            }
            else
            {
                Debug.Log("Player don't have this jet.");
            }
        }
        else
        {
            Debug.Log("This jet is unavailable for upgrade");
        }
    }

    /// <summary>
    /// One serialized row of the price table: the jet, its purchase price, and the base that each
    /// upgrade level multiplies.
    /// </summary>
    [Serializable]
    public struct JetPrice
    {
        public Jets jet;
        public int price;
        public int upgradeBasePrice;
    }
}
