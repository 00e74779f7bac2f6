/*
 * Each button stores the player's effects choice in the settings manager, then hides this window.
 */
using UnityEngine;

public class EffectsWindow : MonoBehaviour
{

    public void YesButton()
    {
        Managers.settingsManager.enableEffects = true;
        gameObject.SetActive(false);
    }

    public void NoButton()
    {
        Managers.settingsManager.enableEffects = false;
        gameObject.SetActive(false);
    }
}
