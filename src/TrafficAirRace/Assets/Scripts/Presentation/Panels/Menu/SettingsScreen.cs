/*
 * A settings panel whose buttons, wired once in Awake, change the effects flag, the jet control
 * type and the language through the shared managers, and the panel's three labels are refreshed
 * after each change. Show stores a close callback and decides whether the language section is
 * visible. The close button hides the panel and then runs that callback. Every button plays the
 * click sound before it acts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour
{
    [SerializeField]
    private Button effectsButton;
    [SerializeField]
    private Button gamepadButton;
    [SerializeField]
    private Button gyroscopeButton;
    [SerializeField]
    private Button joystickButton;
    [SerializeField]
    private Button englishButton;
    [SerializeField]
    private Button russianButton;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Text effectsText;
    [SerializeField]
    private Text controlTypeText;
    [SerializeField]
    private Text languageText;
    [SerializeField]
    private GameObject languageSection;

    private Action onClose;

    private void Awake()
    {
        // Clearing first means no earlier code-added handler stays on these buttons alongside the
        // ones added below.
        effectsButton.onClick.RemoveAllListeners();
        gamepadButton.onClick.RemoveAllListeners();
        gyroscopeButton.onClick.RemoveAllListeners();
        joystickButton.onClick.RemoveAllListeners();
        englishButton.onClick.RemoveAllListeners();
        russianButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        effectsButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            // This toggles rather than sets, so each press flips the stored flag, and UpdateTexts
            // then shows ON or OFF.
            Managers.settingsManager.enableEffects = !Managers.settingsManager.enableEffects;
            UpdateTexts();
        });

        gamepadButton.onClick.AddListener(() =>
        {
            SetControlType(JetControlType.Gamepad);
        });

        gyroscopeButton.onClick.AddListener(() =>
        {
            SetControlType(JetControlType.Gyroscope);
        });

        joystickButton.onClick.AddListener(() =>
        {
            SetControlType(JetControlType.Joystick);
        });

        englishButton.onClick.AddListener(() =>
        {
            SetLocalization(AvailableLocalizations.ENG);
        });

        russianButton.onClick.AddListener(() =>
        {
            SetLocalization(AvailableLocalizations.RUS);
        });

        closeButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            Hide();
            // onClose is null when Show was given none. The panel is hidden before the callback
            // runs, so the callback finds it inactive.
            if (onClose != null)
            {
                onClose();
            }
        });
    }

    /// <summary>
    /// The callback replaces any callback from an earlier Show. When fromMainMenu is false the
    /// language buttons are hidden, so language can be changed only when the caller passes true.
    /// </summary>
    public void Show(Action onClose, bool fromMainMenu)
    {
        this.onClose = onClose;

        languageSection.SetActive(fromMainMenu);
        // Labels are refreshed before activation, so the panel never appears with values left over
        // from when it was last open.
        UpdateTexts();

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetControlType(JetControlType controlType)
    {
        Managers.audioManager.PlayClickSound();
        Managers.settingsManager.jetControlType = controlType;
        UpdateTexts();
    }

    private void SetLocalization(AvailableLocalizations localization)
    {
        Managers.audioManager.PlayClickSound();
        Managers.localizationManager.ChangeLocalization(localization);
        UpdateTexts();
    }

    private void UpdateTexts()
    {
        effectsText.text = Managers.settingsManager.enableEffects ? "ON" : "OFF";
        controlTypeText.text = Managers.settingsManager.jetControlType.ToString();
        // Labels show enum names through ToString, so for example JetControlType.Joystick appears
        // as "Joystick".
        languageText.text = Managers.localizationManager.GetCurrentLocalization().ToString();
    }
}
