/*
 * Four cash purchase buttons and a restore button forward straight to the in-app manager. Only the
 * close button plays a click sound, and it then hides the panel. Show and Hide just toggle the
 * panel's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
    [SerializeField]
    private Button cash1Button;
    [SerializeField]
    private Button cash2Button;
    [SerializeField]
    private Button cash3Button;
    [SerializeField]
    private Button cash4Button;
    [SerializeField]
    private Button restoreButton;
    [SerializeField]
    private Button closeButton;

    private void Awake()
    {
        // Listeners added from code are cleared first, so running Awake again doesn't stack
        // duplicate purchase calls.
        cash1Button.onClick.RemoveAllListeners();
        cash2Button.onClick.RemoveAllListeners();
        cash3Button.onClick.RemoveAllListeners();
        cash4Button.onClick.RemoveAllListeners();
        restoreButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        cash1Button.onClick.AddListener(() =>
        {
            Managers.inAppManager.BuyCash1();
        });

        cash2Button.onClick.AddListener(() =>
        {
            Managers.inAppManager.BuyCash2();
        });

        cash3Button.onClick.AddListener(() =>
        {
            Managers.inAppManager.BuyCash3();
        });

        cash4Button.onClick.AddListener(() =>
        {
            Managers.inAppManager.BuyCash4();
        });

        // Restore goes through the same in-app manager as the purchases and doesn't touch this
        // panel's state.
        restoreButton.onClick.AddListener(() =>
        {
            Managers.inAppManager.RestorePurchases();
        });

        closeButton.onClick.AddListener(() =>
        {
            Managers.audioManager.PlayClickSound();
            Hide();
        });
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
