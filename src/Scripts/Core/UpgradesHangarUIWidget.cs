/*
 * Refreshes the hangar's upgrade panel for one jet. It sets bonus percentage labels, and for each
 * of speed, control and acceleration it shows either an upgrade button with its price or a
 * max-upgrade label. A button is clickable only when the player's coins cover the price, and a
 * click asks the purchases manager to upgrade that jet. Prices, coins and upgrade limits are read
 * when UpdateUpgrades runs, so the panel reflects them only as of the last call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesHangarUIWidget : MonoBehaviour
{
    [SerializeField] private Text speedBonus;
    [SerializeField] private Text accelerationBonus;
    [SerializeField] private Text controlBonus;

    [SerializeField] private Button speedUpgrade;
    [SerializeField] private Button accelerationUpgrade;
    [SerializeField] private Button controlUpgrade;

    [SerializeField] private Text speedUpgradePrice;
    [SerializeField] private Text accelerationUpgradePrice;
    [SerializeField] private Text controlUpgradePrice;

    [SerializeField] private Text speedMaxUpgrade;
    [SerializeField] private Text accelerationMaxUpgrade;
    [SerializeField] private Text controlMaxUpgrade;
    public void UpdateUpgrades(Jets jet, JetConfigurator config)
    {
        speedBonus.text = config.GetSpeedUpgradeBonusPercent() + "%";
        controlBonus.text = config.GetControlUpgradeBonusPercent() + "%";
        accelerationBonus.text = config.GetAcelerationUpgradeBonusPercent() + "%";

        // Listeners are cleared before the CanUpgrade check, so a hidden maxed button keeps no
        // handler bound to an earlier jet.
        speedUpgrade.onClick.RemoveAllListeners();
        if (config.CanUpgradeSpeed())
        {
            // The lambda captures this call's jet, so the button upgrades that jet even after
            // another jet is displayed.
            speedUpgrade.onClick.AddListener(() => { Managers.purchasesManager.UpgradeJetSpeed(jet); });
            speedUpgrade.gameObject.SetActive(true);
            speedMaxUpgrade.gameObject.SetActive(false);
            speedUpgradePrice.text = Managers.purchasesManager.GetSpeedUpgradeCurrentPrice(jet).ToString();
            // A price equal to the coin balance counts as affordable: 100 with 100 coins enables
            // the button, and 101 disables it.
            if (Managers.purchasesManager.GetSpeedUpgradeCurrentPrice(jet) <= Managers.playerManager.GetCoins())
            {
                speedUpgrade.interactable = true;
            }
            else
            {
                speedUpgrade.interactable = false;
            }
        }
        else
        {
            // The price text and interactable state are left unchanged here because the button is
            // hidden.
            speedUpgrade.gameObject.SetActive(false);
            speedMaxUpgrade.gameObject.SetActive(true);
        }

        // Control follows the same steps as speed: clear, bind, price and affordability check.
        controlUpgrade.onClick.RemoveAllListeners();
        if (config.CanUpgradeControl())
        {
            controlUpgrade.onClick.AddListener(() => { Managers.purchasesManager.UpgradeJetControl(jet); });
            controlUpgrade.gameObject.SetActive(true);
            controlMaxUpgrade.gameObject.SetActive(false);
            controlUpgradePrice.text = Managers.purchasesManager.GetControlUpgradeCurrentPrice(jet).ToString();
            if (Managers.purchasesManager.GetControlUpgradeCurrentPrice(jet) <= Managers.playerManager.GetCoins())
            {
                controlUpgrade.interactable = true;
            }
            else
            {
                controlUpgrade.interactable = false;
            }
        }
        else
        {
            controlUpgrade.gameObject.SetActive(false);
            controlMaxUpgrade.gameObject.SetActive(true);
        }

        // Acceleration follows the same steps, using the purchases manager's acceleration price
        // and upgrade methods.
        accelerationUpgrade.onClick.RemoveAllListeners();
        if (config.CanUpgradeAceleration())
        {
            accelerationUpgrade.onClick.AddListener(() => { Managers.purchasesManager.UpgradeJetAceleration(jet); });
            accelerationUpgrade.gameObject.SetActive(true);
            accelerationMaxUpgrade.gameObject.SetActive(false);
            accelerationUpgradePrice.text = Managers.purchasesManager.GetAcelerationUpgradeCurrentPrice(jet).ToString();
            if (Managers.purchasesManager.GetAcelerationUpgradeCurrentPrice(jet) <= Managers.playerManager.GetCoins())
            {
                accelerationUpgrade.interactable = true;
            }
            else
            {
                accelerationUpgrade.interactable = false;
            }
        }
        else
        {
            accelerationUpgrade.gameObject.SetActive(false);
            accelerationMaxUpgrade.gameObject.SetActive(true);
        }
    }
}
