/*
 * Shows or hides its GameObject to match the effects setting, both at Awake and whenever the
 * setting changes. It unsubscribes when destroyed.
 */
using UnityEngine;

public class AdditionalEffect : MonoBehaviour 
{
    void Awake()
    {
        gameObject.SetActive(Managers.settingsManager.enableEffects);

        Managers.settingsManager.OnEffectsEnabled += OnEffectsSettignsChanged;
    }

    private void OnEffectsSettignsChanged(bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }

    private void OnDestroy()
    {
        if(Managers.settingsManager != null) {
            Managers.settingsManager.OnEffectsEnabled -= OnEffectsSettignsChanged;
        }
    }
}
