/*
 * Keeps two player settings, effects on or off and the jet control type, stored in PlayerPrefs and
 * announced through events. Each setter acts only on a real change: it updates the field, raises
 * its event and writes the pref, and the effects setter also sets antialiasing to 2 or 0.
 * Initialize loads the stored values through these setters, applies antialiasing, marks the
 * manager Ready and invokes the callback.
 */
using System;
using UnityEngine;

public class SettingsManager : AbstractComponentManager
{
    /// <summary>
    /// Empty default handlers let the events be raised without a null check.
    /// </summary>
    public event Action<JetControlType> OnControlTypeChanged = (_) => { };
    public event Action<bool> OnEffectsEnabled = (_) => { };

    private const string ENABLE_EFFECTS = "ENABLE_EFFECTS";
    private const string JET_CONTROL_TYPE = "JET_CONTROL_TYPE";

    [SerializeField]
    private bool _enableEffects;
    [SerializeField]
    private JetControlType _jetControlType;

    public bool enableEffects
    {
        get => _enableEffects;
        set
        {
            // An equal value returns without raising the event or writing the pref.
            if (value != _enableEffects)
            {
                _enableEffects = value;
                if(_enableEffects)
                {
                    QualitySettings.antiAliasing = 2;
                }
                else
                {
                    QualitySettings.antiAliasing = 0;
                }
                OnEffectsEnabled(_enableEffects);
                PlayerPrefs.SetInt(ENABLE_EFFECTS, _enableEffects ? 1 : 0);
            }
        }
    }

    public JetControlType jetControlType
    {
        get => _jetControlType;
        set
        {
            if (value != _jetControlType)
            {
                _jetControlType = value;
                OnControlTypeChanged(_jetControlType);
                // The enum is saved as its integer value and cast back in Initialize.
                PlayerPrefs.SetInt(JET_CONTROL_TYPE, (int)_jetControlType);
            }
        }
    }

    public override void Initialize(Action callback)
    {
        // Calls made in any state other than None do nothing, and the callback is not invoked.
        if (_currentState == ManagerStates.None)
        {
            _currentState = ManagerStates.Initialization;

            if (PlayerPrefs.HasKey(ENABLE_EFFECTS))
            {
                // Going through the setter raises OnEffectsEnabled only when the stored value
                // differs from the serialized default.
                enableEffects = PlayerPrefs.GetInt(ENABLE_EFFECTS) == 1;
            }
            if(PlayerPrefs.HasKey(JET_CONTROL_TYPE))
            {
                jetControlType = (JetControlType)PlayerPrefs.GetInt(JET_CONTROL_TYPE);
            }
            // Antialiasing is set here again because the setter skips it when the loaded value
            // equals the serialized field.
            if(enableEffects)
            {
                QualitySettings.antiAliasing = 2;
            }
            else
            {
                QualitySettings.antiAliasing = 0;
            }

            _currentState = ManagerStates.Ready;
            Debug.Log("Settings manager is ready.");
            if(callback != null)
            {
                callback();
            }
        }
    }
}    
